using System;
using System.Collections.Generic;
using System.Data;
using System.Drawing;
using System.Windows.Forms;
using System.Drawing.Drawing2D;
using GTA;
using GTA.Native;
using GTA.Math;
using NativeUI;
namespace ThePayday
{
    /// <summary>
    /// Several phase flags can be true at once, and OnTick tests each one in its own if block, in a
    /// fixed order, on the same tick. The flags are the whole state machine: a phase starts when
    /// its flag is set and ends when the flag is cleared, and nothing else records which phase is
    /// active. To add a phase safely, give it a flag, set the flag where the previous phase ends
    /// and clear it where the new phase ends.
    /// </summary>
    public class FleecaJob : Script
    {

        /// <summary>
        /// Set by LoadIniFile. If ScriptSettings.Load throws, the field keeps its previous value,
        /// which is null on the first load. The menu handlers and OnTick later read from and save
        /// to it without checking.
        /// </summary>
        private ScriptSettings Config;
        /// <summary>
        /// Selects which preparation leg SetupHeist runs: 1 is bank choice and scouting, 2 is the
        /// jammer, 3 is the vehicle and 4 is the crew menu. OnTick writes 2, 3 and 4 as each leg
        /// finishes, and writes 1 after a payout. The initial 0, which is kept when the ini has no
        /// key, matches no branch in SetupHeist, so START then does nothing visible.
        /// </summary>
        public int HeistStage = 0;
        public bool HasntFailed = false;
        public bool missionCompleteYet = false;
        /// fleeca - vars

        public Blip Bank;
        /// <summary>
        /// InsurgentBlip and KurumaBlip are created at fixed coordinates and are not attached to
        /// their vehicles. The placedJammer, escapingcops, HeadingtoFactory and GotVehicle blocks
        /// in OnTick copy the vehicle's Position into the blip on every tick so that it follows the
        /// vehicle.
        /// </summary>
        public Blip InsurgentBlip;
         public Vehicle Insurgent;
        public  Blip KurumaBlip;
        public Vehicle Kuruma;
        public Vehicle Riot1, Riot2, Riot3, Riot4;

        public int VaultDoorTimer = 0;
        /// <summary>
        /// Set by the location menu's Start item. While it is true, OnTick adds one to EndTimer
        /// each tick and draws the bank marker. It is cleared either when the player comes within 5
        /// m of FleecaBankMarker, which spawns the patrol car, or by the EndTimer fallback.
        /// </summary>
        public bool triggerPatrol = false;
        public Vehicle PatrolCar;
        /// <summary>
        /// Set when the patrol car is spawned. It is cleared the first time the car comes within 30
        /// m of the bank, or by the EndTimer fallback, so the handover to headingbacktofactory
        /// happens at most once per scouting run.
        /// </summary>
        public bool PatrolCarInitiated = false;
       
        /// <summary>
        /// Last part of stage 1. Reaching FactoryPos deletes the Lester ped and saves HeistStage 2.
        /// No wanted-level check applies here.
        /// </summary>
        public bool headingbacktofactory = false;
       
        /// <summary>
        /// Stage 2 leg. OnTick waits for a Context press within 2 m of FleecaJammerSpawn, and the
        /// pickup then switches this flag over to returningtofactory.
        /// </summary>
        public bool SecuringJammer = false;
       
        /// <summary>
        /// Second half of stage 2. Reaching FactoryPos with no wanted level saves HeistStage 3.
        /// </summary>
        public bool returningtofactory = false;
        /// <summary>
        /// Stage 3 leg, set by SetupHeist. While it is true, OnTick spawns the cop group near the
        /// Kuruma once and watches both vehicles' driver seats. The first vehicle the player drives
        /// clears the flag and sets GotVehicle.
        /// </summary>
        public bool SecuringVehicle = false;
        /// <summary>
        /// Delivery half of stage 3. Reaching FactoryPos with no wanted level deletes the cops,
        /// both vehicles and their blips, and saves HeistStage 4.
        /// </summary>
        public bool GotVehicle = false;
        /// <summary>
        /// First robbery phase, armed by StartRobbery. It stays true until the player comes within
        /// 3 m of FleecaJammerPos, which starts DefendingCops.
        /// </summary>
        public bool placedJammer = false;
        /// <summary>
        /// Holds "KURUMA2" or "INSURGENT2", written by the vehicle leg and read back in
        /// StartRobbery. Any other value, including an unset one, makes StartRobbery spawn no
        /// getaway vehicle.
        /// </summary>
        public string VehicleChoosen;
        public bool WaitingForVaultdoortoOpen = false;
        /// <summary>
        /// Countdown for the DefendingCops phase, in steps of 30 ticks. It is filled from
        /// Hackerskill: 225, 200, 180, 150, 130 or 90 for skill 0 to 5. OnTick decrements it and
        /// opens the vault when it reaches 0.
        /// </summary>
        public int Waittime = 0;
        /// <summary>
        /// Drilling and cash phase. It is set when Waittime reaches 0 and cleared at payout or on
        /// death. While it is true, OnTick moves the vault door and handles everything done within
        /// 2 m of MoneyPosition.
        /// </summary>
        public bool VaultOpen = false;
        /// <summary>
        /// Countdown phase between placing the jammer and the vault opening. It forces wanted level
        /// 4 on each countdown step and keeps the vault door at OpenValue.
        /// </summary>
        public bool DefendingCops = false;
        
        /// <summary>
        /// Tick counter used by the DefendingCops countdown. It climbs to 30 and is reset to 0 on
        /// the same tick that it lowers Waittime by one.
        /// </summary>
        public int timer = 0;
        public bool escapingcops = false;
        public bool HeadingtoFactory = false;
        public bool TriggerUINotify = false;
        public int HeistMission = 1;

        /// <summary>
        /// Shared drop-off point for every return leg and the payout. StartRobbery also spawns the
        /// chosen getaway vehicle here.
        /// </summary>
        public Vector3 FactoryPos = new Vector3(718f, -981f, 22f);


        /// <summary>
        /// Holds the crew menu tree (mainMenu, with Heists and the Crew Setup submenu under it).
        /// OnTick processes it every tick, and only stage 4 of SetupHeist makes mainMenu visible.
        /// </summary>
        private MenuPool modMenuPool;
        private UIMenu mainMenu;
        private UIMenu Heists;

        /// <summary>
        /// A separate pool for the location menu, shown by stage 1 of SetupHeist. It is processed
        /// every tick next to modMenuPool.
        /// </summary>
        private MenuPool modMenuPool2;
        private UIMenu mainMenu2;
        private UIMenu Heists2;




        /// <summary>
        /// RobberA, RobberB and RobberC are created by StartRobbery only when the matching skill is
        /// nonzero, so null means that teammate was not hired. OnTick keeps every non-null one
        /// following the player and counts the living ones at payout.
        /// </summary>
        public Ped RobberA;
        /// <summary>
        /// The skill fields run from 0 to 7. 0 means no teammate, and 1 to 7 select the health,
        /// armour and weapon tier in StartRobbery; 7 also switches to a different model and outfit.
        /// </summary>
        public int RobberAskill;
        public Ped RobberB;
        public int RobberBskill;
        public Ped RobberC;
        public int RobberCskill;
        /// <summary>
        /// Ranges from 0 to 5. It indexes the Waittime table and the per-tick drill progress table.
        /// Menu indices 5 and 6 both map to 5.
        /// </summary>
        public int Hackerskill;

        /// <summary>
        /// GetBank overwrites FleecaBankMarker, FleecaJammerPos, MoneyPosition, VaultPosition and
        /// PatrolCarDeletePos for the chosen location. The initial values here are the location 0
        /// values. FleecaJammerSpawn, FleecaInsurgentSpawn and FleecaKurumaSpawn are the same for
        /// every location.
        /// </summary>
        public Vector3 FleecaBankMarker = new Vector3(318.565f, -267f, 52f);
        public Vector3 FleecaJammerSpawn = new Vector3(451.388f, -973.4039f, 29.5f);
        public Vector3 FleecaJammerPos = new Vector3(311.815f, -283.3f, 52f);
        public Vector3 FleecaInsurgentSpawn = new Vector3(-1731.9f, 2838f, 33f);
        public Vector3 FleecaKurumaSpawn = new Vector3(-13.62394f, -1067.724f, 38f);
        public Vector3 FleecaVaultDoor = new Vector3();
        public Vector3 PatrolCarDeletePos = new Vector3(769f, -719f, 28f);
        /// <summary>
        /// Sum of the hacker and teammate costs. It is set only by the crew menu handlers and
        /// subtracted from CurrentPay at payout. Until one of those handlers runs it is 0, even
        /// though HackerCost starts at 90000.
        /// </summary>
        public float TotalCost;
        /// <summary>
        /// Starts at the cost for menu index 0. The crew handlers recompute it as 90000 + 90000 ×
        /// index² / 10.
        /// </summary>
        public float HackerCost = 90000;
        public float TeamAI1Cost = 0;
        public float TeamAI2Cost = 0;
        public float TeamAI3Cost = 0;
        public float TeamAI4Cost = 0;

        /// <summary>
        /// MaxPay is the soft cap on grabbed cash. It is drawn when the jammer is placed and reset
        /// to 0 by StartRobbery.
        /// </summary>
        public int MaxPay;
        /// <summary>
        /// Cash grabbed so far. StartRobbery resets it to 0, each grab while Context is held adds
        /// 25,000 to 124,999, and the payout pays it minus TotalCost.
        /// </summary>
        public int CurrentPay;
        /// <summary>
        /// Set on every tick of the placedJammer phase and kept until payout or death. While it is
        /// true, HeistTime counts ticks, and death while it is true runs the failure teardown.
        /// </summary>
        public bool InHeist = false;
        /// <summary>
        /// One-shot latch for the stage 3 cop spawn. SetupHeist clears it for each new stage 3 run,
        /// and OnTick sets it on the first tick the player is within 100 m of the Kuruma.
        /// </summary>
        public bool CreateEnemy = false;
         /// <summary>
         /// The cops spawned for stage 3. Each spawn and delete pass deletes the entries but leaves
         /// them in the list, and Dispose deletes them again.
         /// </summary>
         public List<Ped> Peds = new List<Ped>();
        public Vector3 MoneyPosition = new Vector3(312.319f, -288.876f, 53.5f);
        /// <summary>
        /// Index 0 to 5, in the same order as the location menu's list. GetBank and the drill
        /// standing positions in OnTick both branch on it.
        /// </summary>
        public int Bank_Location = 0;
        public int HeistTimer = 0;
        /// <summary>
        /// Ticks counted while InHeist is true. It is passed to the mission screen on payout or
        /// failure and then reset to 0.
        /// </summary>
        public int HeistTime = 0;
        /// <summary>
        /// The drill prop created when drilling starts and deleted when it stops or finishes. Later
        /// checks test it for null only, so a deleted prop still counts as present.
        /// </summary>
        public Prop Drill;
        public bool IsDrilling = false;

        /// <summary>
        /// Handle of the looped debris effect, started while the drill is in use. Each stop path
        /// removes it with REMOVE_PARTICLE_FX.
        /// </summary>
        public int DrillFX;
        /// <summary>
        /// Sound, FailSound and PinSound hold sound ids. Starting a drill session stops and
        /// releases the old Sound and FailSound, then takes three fresh ids.
        /// </summary>
        public int Sound;
        /// <summary>
        /// Drift value for the drilling minigame. It starts at 551, and the drill jams once it is
        /// at or below 349 or at or above 752. Each tick with the down key adds 1 or 2, and each
        /// tick with the up key subtracts 1 or 2. Holding only the down key therefore jams after
        /// 101 to 201 ticks; holding only the up key, which must drop 202, jams after 101 to 202
        /// ticks.
        /// </summary>
        public float Zone;
        public int FailSound;
        /// <summary>
        /// Speed, Temp and Pos are the drill meter values pushed to the DRILLING movie. Speed is
        /// only displayed, Temp at or above 3 resets the attempt, and Pos at or above 0.9 completes
        /// the drill.
        /// </summary>
        public float Speed;
        /// <summary>
        /// Rises by 0.015 per tick with the down key and by 0.075 with the up key, and falls by 0.1
        /// per tick when neither is held. Progress slows from 1.8, and at 3 the whole attempt is
        /// reset.
        /// </summary>
        public float Temp;
        /// <summary>
        /// Drill depth from 0 toward 0.9. It grows only while the handbrake control is held
        /// together with up or down. The four pin sounds play at 0.326, 0.476, 0.625 and 0.776.
        /// </summary>
        public float Pos;
        /// <summary>
        /// Handle of the DRILLING movie. It is requested when drilling starts and drawn by
        /// DrillScreen and DrillScreenStart.
        /// </summary>
        public int scale;
        public SaveCar SaveCar = new SaveCar();
        /// <summary>
        /// One-shot flags for the four pin-break sounds, one per Pos threshold. They are cleared
        /// only when a drill session starts, so each sound plays at most once per session.
        /// </summary>
        public bool triggerLockA = false;
        public bool triggerLockB = false;
        public bool triggerLockC = false;
        public bool triggerLockD = false;
        /// <summary>
        /// Reused for every pin-break sound. A still-playing one is stopped and released before the
        /// threshold checks run.
        /// </summary>
        public int PinSound;
        /// <summary>
        /// Toggled by Context within 2 m of MoneyPosition while DrillDone is false. Turning it on
        /// sets up the drill, and turning it off tears it down.
        /// </summary>
        public bool StartDrill;
        /// <summary>
        /// Set once Pos reaches 0.9. It blocks further drill toggling and switches the area around
        /// MoneyPosition over to the cash grab. StartRobbery clears it.
        /// </summary>
        public bool DrillDone;

        /// <summary>
        /// The point around which props within 1 m are rotated as the vault door. Only GetBank
        /// moves it, so the constructor uses the location 0 value.
        /// </summary>
        public Vector3 VaultPosition = new Vector3(312.0821f, -283.3166f, 54f);
        public float OpenAmt = 0.25f;
        public float CloseAmt = -0.25f;
        /// <summary>
        /// OpenValue and CloseValue are Z rotations in degrees. While the jammer and countdown
        /// phases run, any prop near VaultPosition whose Z is at or above CloseValue is set to
        /// OpenValue. During VaultOpen it is instead moved by CloseAmt (−0.25) per tick until it
        /// falls below CloseValue; for location 0 that goes from −110 to below −179 in 277 ticks.
        /// </summary>
        public int OpenValue = -110;
        public int CloseValue = -179;
        /// <summary>
        /// Ticks counted while triggerPatrol is true. At 6000 OnTick ends scouting without the
        /// patrol car, and only that fallback sets it back to 0.
        /// </summary>
        public int EndTimer = 0;
        public Vector3 LesterSpawn = new Vector3(721.7867f, -977.5983f, 24f);
        /// <summary>
        /// Spawned at LesterSpawn by stage 1 of SetupHeist. While it is non-null, OnTick keeps it
        /// with the player, and it is deleted when scouting ends.
        /// </summary>
        public Ped Lester;
        /// <summary>
        /// Id taken once when the script object is built. The jammer phase plays the alarm on it,
        /// the end of the countdown stops it, and Dispose releases it.
        /// </summary>
        public int Alarm_Sound = Function.Call<int>(Hash.GET_SOUND_ID);

        /// <summary>
        /// This draws the DRILLING movie with the current Temp, Pos and Speed, plus a freshly built
        /// button strip that is unloaded and disposed once drawn. The drawing lasts a single frame,
        /// so it is called on every tick while drilling.
        /// </summary>
        public void DrillScreen(float z)
        {

            // A new instructional-buttons movie is loaded on every call, filled, drawn once and
            // unloaded. Only the DRILLING movie in scale persists between calls.
            Scaleform Screen = new Scaleform(0);
            Screen.Load("instructional_buttons");
            Screen.CallFunction("CLEAR_ALL");
            Screen.CallFunction("TOGGLE_MOUSE_BUTTONS", 0);
            Screen.CallFunction("CREATE_CONTAINER");
            // The DRILLING movie is drawn before its values are updated, so the screen shows the
            // values sent on the previous call.
            Function.Call(Hash.DRAW_SCALEFORM_MOVIE_FULLSCREEN, scale, 255, 255, 255, 255);
            // The same hash-called native sends a named method and one float to the movie in
            // scale. The four trailing values are passed unchanged in every call throughout this
            // class.
            Function.Call((Hash)0xD0837058AE2E4BEE, scale, "SET_TEMPERATURE", Temp, -1082130432, -1082130432, -1082130432, -1082130432);
            Function.Call((Hash)0xD0837058AE2E4BEE, scale, "SET_DRILL_POSITION", Pos, -1082130432, -1082130432, -1082130432, -1082130432);
            Function.Call((Hash)0xD0837058AE2E4BEE, scale, "SET_SPEED", Speed, -1082130432, -1082130432, -1082130432, -1082130432);
          
             // Each slot pairs a button string, built by a hash-called native from a control
             // number, with a label. The slot index sets the order in the strip.
             Screen.CallFunction("SET_DATA_SLOT", 0, Function.Call<String>((Hash)0x0499D7B09FC9B407, 2, 32, 0), "More Power");
            Screen.CallFunction("SET_DATA_SLOT", 1, Function.Call<String>((Hash)0x0499D7B09FC9B407, 2, 33, 0), "Less Power");
            Screen.CallFunction("SET_DATA_SLOT", 2, Function.Call<String>((Hash)0x0499D7B09FC9B407, 2, 76, 0), "Use Drill");

            Screen.CallFunction("DRAW_INSTRUCTIONAL_BUTTONS", -1);

            // Render2D draws the strip on this frame only. The movie is then unloaded and
            // disposed, so nothing is left for the next tick.
            Screen.Render2D();
            Screen.Unload();
            Screen.Dispose();
        }
        /// <summary>
        /// Zeroes Speed, Temp and Pos before pushing them, so the DRILLING movie shows empty
        /// meters. The stop and finish paths call it while IsDrilling is still true.
        /// </summary>
        public void DrillScreenStart()
        {

            Scaleform Screen = new Scaleform(0);
            Screen.Load("instructional_buttons");
            Screen.CallFunction("CLEAR_ALL");
            Screen.CallFunction("TOGGLE_MOUSE_BUTTONS", 0);
            Screen.CallFunction("CREATE_CONTAINER");
            Function.Call(Hash.DRAW_SCALEFORM_MOVIE_FULLSCREEN, scale, 255, 255, 255, 255);
            Speed = 0f;
            Temp = 0f;
            Pos = 0f;
            Function.Call((Hash)0xD0837058AE2E4BEE, scale, "SET_TEMPERATURE", Temp, -1082130432, -1082130432, -1082130432, -1082130432);
            Function.Call((Hash)0xD0837058AE2E4BEE, scale, "SET_DRILL_POSITION", Pos, -1082130432, -1082130432, -1082130432, -1082130432);
            Function.Call((Hash)0xD0837058AE2E4BEE, scale, "SET_SPEED", Speed, -1082130432, -1082130432, -1082130432, -1082130432);

            Screen.CallFunction("SET_DATA_SLOT", 0, Function.Call<String>((Hash)0x0499D7B09FC9B407, 2, 32, 0), "More Power");
            Screen.CallFunction("SET_DATA_SLOT", 1, Function.Call<String>((Hash)0x0499D7B09FC9B407, 2, 33, 0), "Less Power");
            Screen.CallFunction("SET_DATA_SLOT", 2, Function.Call<String>((Hash)0x0499D7B09FC9B407, 2, 76, 0), "Use Drill");

            Screen.CallFunction("DRAW_INSTRUCTIONAL_BUTTONS", -1);

            Screen.Render2D();
            Screen.Unload();
            Screen.Dispose();
        }
        /// <summary>
        /// Hooks OnTick, builds both menu pools and their items, and loads the saved stage, vehicle
        /// and location. If the player already stands within 3 m of VaultPosition, it also snaps
        /// nearby props to OpenValue.
        /// </summary>
        public FleecaJob()
        {
            // Tick and KeyDown are events of the Script base class. Every piece of game state in
            // this class is driven from OnTick.
            Tick += OnTick;
            KeyDown += OnKeyDown;
            // Asks for the shortest wait between ticks. Every counter here (timer, EndTimer,
            // HeistTime) counts ticks, so its real length follows the game's frame rate.
            Interval = 1;

            modMenuPool = new MenuPool();
            mainMenu = new UIMenu("The Payday Heists", "Select an Option");
            modMenuPool.Add(mainMenu);
            Heists = modMenuPool.AddSubMenu(mainMenu, "Start Heist");



            // The location menu gets its own pool and root menu, so SetupHeist can show it on its
            // own with mainMenu2.Visible.
            modMenuPool2 = new MenuPool();
            mainMenu2 = new UIMenu("The Payday Heists", "Select an Option");
            modMenuPool2.Add(mainMenu2);
            Heists2 = modMenuPool2.AddSubMenu(mainMenu2, "Choose Location");   
            // The file is loaded before the menus are built. The menu handlers read and save
            // Config only when they fire, and that happens later.
            LoadIniFile("scripts//Payday.ini");

            SetupHeists();
            GetLocation();

            // GetBank is not called in the constructor, so this check and the snap use the
            // location 0 VaultPosition whatever Bank_Location was loaded. Every prop within 1 m is
            // affected, not only the door, and its X and Y rotation are set to 0.
            if (World.GetDistance(Game.Player.Character.Position, VaultPosition) < 3f)
            {
                Prop[] Props = World.GetNearbyProps(VaultPosition, 1f);

                if (Props.Length != 0)
                {
                    foreach (Prop prop in Props)
                    {
                        if (prop != null)
                        {

                            if (prop.Rotation.Z >= CloseValue)
                            {
                                prop.Rotation = new Vector3(0, 0, OpenValue);
                            }
                        }
                    }
                }


            }
        }
        /// <summary>
        /// Builds Crew Setup under Heists. It holds a hacker list, three teammate on/off lists each
        /// with a skill list, a live CrewCut total and a Start item. List changes reprice one row
        /// at a time; Start reprices everything, sets the skill fields, reapplies the saved
        /// location and calls StartRobbery.
        /// </summary>
        private void SetupHeists()
        {

            UIMenu Setup = modMenuPool.AddSubMenu(Heists, "Crew Setup");


            // Index 0 is no teammate and index 1 is a hired AI. The cost code tests Index == 1,
            // and the skill code tests Index != 0.
            List<dynamic> Crew = new List<dynamic>();
            Crew.Add("No AI");
            Crew.Add("AI");

            // Seven tiers, indices 0 to 6. Teammate skill becomes index + 1 (1 to 7), and hacker
            // skill becomes the index capped at 5.
            List<dynamic> Skill = new List<dynamic>();
            Skill.Add("Poor");
            Skill.Add("Average");
            Skill.Add("Moderate");
            Skill.Add("Semi-Pro");
            Skill.Add("Pro");         
            Skill.Add("Unbeatable");  
            Skill.Add("Juggernaut");

            // The hacker has no on/off list, so a hacker cost is always part of TotalCost.
            UIMenuListItem Hacker = new UIMenuListItem("Hacker Lvl : ", Skill, 0);
            Setup.AddItem(Hacker);
            UIMenuItem HackerSeparator = new UIMenuItem("-----------------------------------------------------------");
            Setup.AddItem(HackerSeparator);



            UIMenuListItem T1 = new UIMenuListItem("Team Mate 1  : ", Crew, 0);
            Setup.AddItem(T1);
            UIMenuListItem T1S = new UIMenuListItem("Team Mate 1  Skill : ", Skill, 0);
            Setup.AddItem(T1S);


            UIMenuItem T1PC = new UIMenuItem("-----------------------------------------------------------");
            Setup.AddItem(T1PC);


            UIMenuListItem T2 = new UIMenuListItem("Team Mate 2  : ", Crew, 0);
            Setup.AddItem(T2);
            UIMenuListItem T2S = new UIMenuListItem("Team Mate 2  Skill : ", Skill, 0);
            Setup.AddItem(T2S);


            UIMenuItem T2PC = new UIMenuItem("-----------------------------------------------------------");
            Setup.AddItem(T2PC);


            UIMenuListItem T3 = new UIMenuListItem("Team Mate 3  : ", Crew, 0);
            Setup.AddItem(T3);
            UIMenuListItem T3S = new UIMenuListItem("Team Mate 3  Skill : ", Skill, 0);
            Setup.AddItem(T3S);

            UIMenuItem T3PC = new UIMenuItem("-----------------------------------------------------------");
            Setup.AddItem(T3PC);

            // The label is built from the field values at menu creation, which are 90000 plus
            // zeros, and the handlers below rewrite it.
            UIMenuItem CrewCut = new UIMenuItem("CrewCut : $" + (HackerCost + TeamAI1Cost + TeamAI2Cost + TeamAI3Cost + TeamAI4Cost).ToString("N"));
            Setup.AddItem(CrewCut);
            UIMenuItem Start = new UIMenuItem("Start");
            Setup.AddItem(Start);






            // Only the row that changed is repriced, and the first matching branch returns. Each
            // branch recomputes TotalCost from all five cost fields, so the total stays consistent
            // with rows priced earlier.
            Setup.OnListChange += (sender, item, index) =>
            {
                if (item == T3S || item == T3)
                {
                    if (T3.Index == 1)
                    {
                        if (T3S.Index != 0)
                        {
                            // Teammate price is 135000 + 135000 × index² / 10, using integer
                            // arithmetic. For example, index 3 gives 135000 + 1215000 / 10 =
                            // 256500, and index 6 gives 135000 + 486000 = 621000.
                            TeamAI3Cost = 135000 + ((135000 * T3S.Index * T3S.Index) / 10);
                        }
                        else TeamAI3Cost = 135000;
                    }
                    else TeamAI3Cost = 0;
                    TotalCost = HackerCost + TeamAI1Cost + TeamAI2Cost + TeamAI3Cost + TeamAI4Cost;
                    CrewCut.Text = "CrewCut : $" + (HackerCost + TeamAI1Cost + TeamAI2Cost + TeamAI3Cost + TeamAI4Cost).ToString("N");
                    return;
                }
                if (item == T2S || item == T2)
                {
                    if (T2.Index == 1)
                    {
                        if (T2S.Index != 0)
                        {
                            TeamAI2Cost = 135000 + ((135000 * T2S.Index * T2S.Index) / 10);
                        }
                        else TeamAI2Cost = 135000;
                    }
                    else TeamAI2Cost = 0;
                    TotalCost = HackerCost + TeamAI1Cost + TeamAI2Cost + TeamAI3Cost + TeamAI4Cost;
                    CrewCut.Text = "CrewCut : $" + (HackerCost + TeamAI1Cost + TeamAI2Cost + TeamAI3Cost + TeamAI4Cost).ToString("N");
                    return;
                }
                if (item == T1S || item == T1)
                {
                    if (T1.Index == 1)
                    {
                        if (T1S.Index != 0)
                        {
                            TeamAI1Cost = 135000 + ((135000 * T1S.Index * T1S.Index) / 10);
                        }
                        else TeamAI1Cost = 135000;
                    }
                    else TeamAI1Cost = 0;
                    TotalCost = HackerCost + TeamAI1Cost + TeamAI2Cost + TeamAI3Cost + TeamAI4Cost;
                    CrewCut.Text = "CrewCut : $" + (HackerCost + TeamAI1Cost + TeamAI2Cost + TeamAI3Cost + TeamAI4Cost).ToString("N");
                    return;
                }
                if (item == Hacker)
                {
                    if (Hacker.Index != 0)
                    {
                        // Hacker price uses the same curve with a 90000 base. Index 1 gives 99000,
                        // and index 6 gives 90000 + 3240000 / 10 = 414000.
                        HackerCost = 90000 + ((90000 * Hacker.Index * Hacker.Index) / 10);
                    }
                    else HackerCost = 90000;


                    TotalCost = HackerCost + TeamAI1Cost + TeamAI2Cost + TeamAI3Cost + TeamAI4Cost;
                    CrewCut.Text = "CrewCut : $" + (HackerCost + TeamAI1Cost + TeamAI2Cost + TeamAI3Cost + TeamAI4Cost).ToString("N");
                    return;
                }
            };

            // Start reprices only hired teammates. A teammate set to No AI keeps whatever cost it
            // had, which is 0 only because OnListChange reset it when that row changed.
            Setup.OnItemSelect += (sender, item, index) =>
            {

                if (item == Start)
                {
                    // The repeated test is harmless; what matters is that T3S is priced only while
                    // T3 is on AI.
                    if (T3.Index == 1)
                    {
                        if (T3.Index == 1)
                        {
                            if (T3S.Index != 0)
                            {
                                TeamAI3Cost = 135000 + ((135000 * T3S.Index * T3S.Index) / 10);
                            }
                            else TeamAI3Cost = 135000;


                        }

                    }

                    if (T2.Index == 1)
                    {
                        if (T2.Index == 1)
                        {
                            if (T2S.Index != 0)
                            {
                                TeamAI2Cost = 135000 + ((135000 * T2S.Index * T2S.Index) / 10);
                            }
                            else TeamAI2Cost = 135000;


                        }

                    }

                    if (T1.Index == 1)
                    {
                        if (T1.Index == 1)
                        {
                            if (T1S.Index != 0)
                            {
                                TeamAI1Cost = 135000 + ((135000 * T1S.Index * T1S.Index) / 10);
                            }
                            else TeamAI1Cost = 135000;


                        }

                    }

                    if (Hacker.Index != 0)
                    {
                        HackerCost = 90000 + ((90000 * Hacker.Index * Hacker.Index) / 10);
                    }
                    else HackerCost = 90000;


                    TotalCost = HackerCost + TeamAI1Cost + TeamAI2Cost + TeamAI3Cost + TeamAI4Cost;
                    CrewCut.Text = "CrewCut : $" + (HackerCost + TeamAI1Cost + TeamAI2Cost + TeamAI3Cost + TeamAI4Cost).ToString("N");

                    if (T1.Index != 0)
                    {
                        // Crew skill is the list index plus one, so 0 means no teammate and 1..7
                        // select the stat tiers in StartRobbery.
                        RobberAskill = T1S.Index + 1;

                    }
                    else
                    {
                        RobberAskill = 0;
                    }
                    if (T2.Index != 0)
                    {
                        RobberBskill = T2S.Index + 1;

                    }
                    else
                    {
                        RobberBskill = 0;
                    }
                    if (T3.Index != 0)
                    {
                        RobberCskill = T3S.Index + 1;

                    }
                    else
                    {
                        RobberCskill = 0;
                    }

                    // Menu index 6 and index 5 both give Hackerskill 5, so the top two tiers share
                    // the same Waittime and drill speed while still costing different amounts.
                    if (Hacker.Index != 6)
                        Hackerskill = Hacker.Index;
                    if (Hacker.Index == 6) Hackerskill = 5;

                    // Bank_Location is read back from the file and GetBank is applied before
                    // StartRobbery, because StartRobbery places the bank blip at FleecaBankMarker and
                    // that must match the saved location.
                    Bank_Location = Config.GetValue<int>("FLEECA", "Bank_Location", Bank_Location);
                    GetBank(Bank_Location);

                    // StartRobbery reads the skill fields and the location set just above, so
                    // those assignments must come before it.
                    StartRobbery();

                }

            };

        }
        /// <summary>
        /// Builds the Locations submenu. Its Start item saves the chosen bank, places the bank blip
        /// and begins the scouting patrol.
        /// </summary>
        private void GetLocation()
        {

            UIMenu Setup = modMenuPool2.AddSubMenu(Heists2, "Locations");

           
            // The list order is the index that GetBank, the saved Bank_Location and the drill
            // positions in OnTick all branch on. A new location has to be added to all of them at
            // the same index.
            List<dynamic> Loc = new List<dynamic>();
            Loc.Add("Fleeca Bank, Alta");
            Loc.Add("Fleeca Bank, Legion Square");
            Loc.Add("Fleeca Bank, Burton");
            Loc.Add("Fleeca Bank, Morningwood");
            Loc.Add("Fleeca Bank, Pacific Bluffs");
            Loc.Add("Fleeca Bank, Grand Senora");

            UIMenuListItem L = new UIMenuListItem("Location : ", Loc, 0);
            Setup.AddItem(L);


            UIMenuItem T1PC = new UIMenuItem("-----------------------------------------------------------");
            Setup.AddItem(T1PC);


             UIMenuItem Start = new UIMenuItem("Start");
           Setup.AddItem(Start);


            Setup.OnItemSelect += (sender, item, index) =>
            {
                if (item == Start)
                {

                    UI.Notify("Bank Location : " + Loc[L.Index]);

                    // GetBank must run before the blip is created below, because the blip is
                    // placed at FleecaBankMarker.
                    Bank_Location = L.Index;

                    GetBank(Bank_Location);

                    // Saved so that the crew menu's Start item, possibly in a later session, reads
                    // the same location back before StartRobbery.
                    Config.SetValue<int>("FLEECA", "Bank_Location", Bank_Location);
                    Config.Save();

                    // The previous blip is removed first; without this, choosing again would leave
                    // the old one on the map.
                    if (Bank != null)
                    {
                        Bank.Remove();
                    }
                    HeistMission = 1;
                    Bank = World.CreateBlip(FleecaBankMarker);
                    Bank.Sprite = (BlipSprite)500;
                    // The blip name shows the index number, not the list label.
                    Bank.Name = "Fleeca Bank #" + L.Index;
                    Bank.ShowRoute = true;
                    // Arms the scouting step. OnTick then counts EndTimer and waits for the player
                    // to come within 5 m of the bank.
                    triggerPatrol = true;
                    TriggerUINotify = true;
        UI.Notify("~y~ Lester ~w~ :  go take a look at the bank, so we now what we are dealing with, and then we can start planning this out");
                }
            };

        }

        /// <summary>
        /// Fills the per-location positions and door angles from a fixed table. Any Loc outside 0
        /// to 5 matches no branch and leaves every field as it was. OpenAmt and CloseAmt are the
        /// same for every location.
        /// </summary>
        public void GetBank(int Loc)
        {
            // Location 0 repeats the field initializers, so GetBank(0) restores the defaults after
            // another location was used.
            if (Loc == 0)
            {
                PatrolCarDeletePos = new Vector3(769f, -719f, 28f);
                FleecaBankMarker  = new Vector3(318.565f, -267f, 52f);
                FleecaJammerPos  = new Vector3(311.815f, -283.3f, 52f);
                MoneyPosition  = new Vector3(312.319f, -288.876f, 53.5f);
                VaultPosition  = new Vector3(312.0821f, -283.3166f, 54f);
                OpenAmt = 0.25f;
                CloseAmt = -0.25f;
                OpenValue = -110;
                CloseValue = -179;
            }
            if (Loc == 1)
            {
                PatrolCarDeletePos = new Vector3(-184.724f, -892.129f, 29f);
                FleecaBankMarker  = new Vector3(152.491f, -1029.7f, 29f);
                FleecaJammerPos  = new Vector3(147.264f, -1044.92f, 28.5f);
                MoneyPosition  = new Vector3(148.433f, -1050.31f, 28.5f);
                VaultPosition  = new Vector3(147.94f, -1044.718f, 30f);
                OpenAmt = 0.25f;
                CloseAmt = -0.25f;
                OpenValue = -110;
                CloseValue = -179;
            }
            if (Loc == 2)
            {
                PatrolCarDeletePos = new Vector3(-78.0138f, -108.686f, 57.85f);
                FleecaBankMarker  = new Vector3(-346.961f, -36.3279f, 47.511f);
                FleecaJammerPos  = new Vector3(-353.807f, -54.0838f, 48.5f);
                MoneyPosition  = new Vector3(-352.217f, -59.5875f, 48.5f);
                VaultPosition  = new Vector3(-352.71f, -53.74f, 49f);
                OpenAmt = 0.25f;
                CloseAmt = -0.25f;
                OpenValue = -110;
                CloseValue = -179;
            }
            if (Loc == 3)
            {
                PatrolCarDeletePos = new Vector3(-1649.95f, -572.925f, 33f);
                FleecaBankMarker  = new Vector3(-1215.88f, -324.573f, 37f);
                FleecaJammerPos  = new Vector3(-1211.78f, -335.735f, 36.5f);
                MoneyPosition  = new Vector3(-1206.57f, -338.154f, 36.5f);
                VaultPosition  = new Vector3(-1211.002f, -334.832f, 37.7f);
                OpenAmt = 0.25f;
                CloseAmt = -0.25f;
                // The door angle pairs differ by location: 0 to 2 use −110 and −179, 3 uses −63
                // and −150, 4 uses −2 and −90, and 5 uses 90 and 1. Each pair must match how that
                // vault door sits in the world.
                OpenValue = -63;
                CloseValue = -150;
            }
            if (Loc == 4)
            {
                PatrolCarDeletePos = new Vector3(-3114.99f, 1097.3f, 20f);
                FleecaBankMarker = new Vector3(-2972.87f, 483.904f, 15.2675f);
                FleecaJammerPos = new Vector3(-2957.92f, 481.654f, 14.5f);
                MoneyPosition = new Vector3(-2953.04f, 484.34f, 14.5f);
                VaultPosition = new Vector3(-2958.377f, 482.2488f, 16f);
                OpenAmt = 0.25f;
                CloseAmt = -0.25f;
                OpenValue = -2;
                CloseValue = -90;
            }
            if (Loc == 5)
            {
                // Location 5 uses the same patrol-car delete point as location 0.
                PatrolCarDeletePos = new Vector3(769f, -719f, 28f);
                FleecaBankMarker  = new Vector3(1173.65f, 2697.52f, 37f);
                FleecaJammerPos  = new Vector3(1176.68f, 2711.68f, 37.2f);
                MoneyPosition  = new Vector3(1173.03f, 2716f, 37.2f);
                VaultPosition  = new Vector3(1175.467f, 2710.887f, 38f);
                OpenAmt = 0.25f;
                CloseAmt = -0.25f;
                OpenValue = 90;
                CloseValue = 1;
            }


        }

        /// <summary>
        /// Three hash-called natives in sequence: one takes the "STRING" format, one takes the
        /// text, and one shows it. DisplayHelpTextThisFrameNoSound differs only in the third
        /// argument of the last call, 0 instead of 1.
        /// </summary>
        private void DisplayHelpTextThisFrame(string text)
        {
            Function.Call((Hash)0x8509B634FBE7DA11, "STRING");
            Function.Call((Hash)0x6C188BE134E074AA, text);
            Function.Call((Hash)0x238FFE5C7B0498A6, 0, 0, 1, -1);
        }
           private void DisplayHelpTextThisFrameNoSound(string text)
        {
            Function.Call((Hash)0x8509B634FBE7DA11, "STRING");
            Function.Call((Hash)0x6C188BE134E074AA, text);
            Function.Call((Hash)0x238FFE5C7B0498A6, 0, 0, 0, -1);
        }
        /// <summary>
        /// Each GetValue passes the field's current value as the default, so a missing key leaves
        /// that field unchanged. Called from the constructor and from the trigger point in OnTick.
        /// </summary>
        public void LoadIniFile(string iniName)
        {

            try
            {
                Config = ScriptSettings.Load(iniName);
                HeistStage = Config.GetValue<int>("FLEECA", "HeistStage", HeistStage);
                VehicleChoosen = Config.GetValue<String>("FLEECA", "VehicleChoosen", VehicleChoosen);
               
                Bank_Location = Config.GetValue<int>("FLEECA", "Bank_Location", Bank_Location);
            }
            catch (Exception)
            {
                // Any load or read failure is shown as a notice and swallowed. The fields read
                // before the failure keep their new values, and the rest keep their old ones.
                GTA.UI.Notify("~r~Error~w~: Config.ini Failed To Load.");
            }
        }



        /// <summary>
        /// Runs every tick in a fixed order: menus, companion following, the trigger point, the
        /// robbery phases (only while the player is alive), the death teardown, and then the
        /// preparation legs and patrol logic. Several blocks call Script.Wait, which pauses this
        /// script and holds up the remaining blocks and the menus until the wait ends.
        /// </summary>
        private void OnTick(object sender, EventArgs e)
        {
            // Menus are processed first, so they draw and take input even on ticks where a later
            // block waits.
            if (modMenuPool != null)
                modMenuPool.ProcessMenus();


            if (modMenuPool2 != null)
                modMenuPool2.ProcessMenus();

            // Beyond 50 m the ped is sent to a point about 1 m from the player. Within 50 m it is
            // re-added to the player's group every tick. At exactly 50 m neither branch runs.
            if (Lester != null)
            {

                if (World.GetDistance(Game.Player.Character.Position, Lester.Position) > 50f)
                {

                    Lester.Task.GoTo(Game.Player.Character.Position.Around(1));
                }

                if (World.GetDistance(Game.Player.Character.Position, Lester.Position) < 50f)

                {
                    Function.Call(Hash.SET_PED_AS_GROUP_MEMBER, Lester, Game.Player.Character.CurrentPedGroup);
                        Function.Call(Hash.SET_PED_COMBAT_ABILITY, Lester, 100);
                   
                }
            }
            // The teammates follow the same 50 m rule as the Lester ped but run instead of walk.
            if (RobberA != null)
            {

                if (World.GetDistance(Game.Player.Character.Position, RobberA.Position) > 50f)
                {

                    RobberA.Task.RunTo(Game.Player.Character.Position.Around(1));
                }

                if (World.GetDistance(Game.Player.Character.Position, RobberA.Position) < 50f)

                {
                    Function.Call(Hash.SET_PED_AS_GROUP_MEMBER, RobberA, Game.Player.Character.CurrentPedGroup);
                    Function.Call(Hash.SET_PED_COMBAT_ABILITY, RobberA, 100);

                }
            }
            if (RobberB != null)
            {

                if (World.GetDistance(Game.Player.Character.Position, RobberB.Position) > 50f)
                {

                    RobberB.Task.RunTo(Game.Player.Character.Position.Around(1));
                }

                if (World.GetDistance(Game.Player.Character.Position, RobberB.Position) < 50f)

                {
                    Function.Call(Hash.SET_PED_AS_GROUP_MEMBER, RobberB, Game.Player.Character.CurrentPedGroup);
                    Function.Call(Hash.SET_PED_COMBAT_ABILITY, RobberB, 100);

                }
            }
            if (RobberC!= null)
            {

                if (World.GetDistance(Game.Player.Character.Position, RobberC.Position) > 50f)
                {

                    RobberC.Task.RunTo(Game.Player.Character.Position.Around(1));
                }

                if (World.GetDistance(Game.Player.Character.Position, RobberC.Position) < 50f)

                {
                    Function.Call(Hash.SET_PED_AS_GROUP_MEMBER, RobberC, Game.Player.Character.CurrentPedGroup);
                    Function.Call(Hash.SET_PED_COMBAT_ABILITY, RobberC, 100);

                }
            }
            // Nothing latches this trigger, so it runs again on every tick the player stays within
            // 2 m. Each run reloads the file and repeats SetupHeist's spawning and notices for the
            // saved stage.
            if (GTA.World.GetDistance(GTA.Game.Player.Character.Position, new Vector3(2000f, 2000f, 2000f)) < 2.0)
            {
                this.LoadIniFile("scripts//Payday.ini");
                START();
                GTA.UI.Notify("~b~Starting/Continueing Heist : Fleeca Job~w~");
            }


            // All robbery phases advance only while the player is alive. The death teardown below
            // handles the other case.
            if (GTA.Game.Player.IsAlive)
            {


                if (InHeist)
                {
                    HeistTime++;
                }



                // Besides waiting for the jammer, this block marks the heist as running and keeps
                // the getaway vehicle's blip on the vehicle.
                if (placedJammer)
                {

                    // The door snap is repeated here and in DefendingCops because it only acts
                    // while the player is within 3 m. A prop already at OpenValue still matches Z
                    // at or above CloseValue and is set again on each tick.
                    if (World.GetDistance(Game.Player.Character.Position, VaultPosition) < 3f)
                    {
                        Prop[] Props = World.GetNearbyProps(VaultPosition, 1f);

                        if (Props.Length != 0)
                        {
                            foreach (Prop prop in Props)
                            {
                                if (prop != null)
                                {

                                    if (prop.Rotation.Z >= CloseValue)
                                    {
                                        prop.Rotation = new Vector3(0, 0, OpenValue);
                                    }
                                }
                            }
                        }


                    }

                    InHeist = true;
                    // StartRobbery creates only one of the two vehicles and its blip, so at most
                    // one of these updates applies.
                    if (InsurgentBlip != null)
                    {
                        InsurgentBlip.Position = Insurgent.Position;
                    }
                    if (KurumaBlip != null)
                    {
                        KurumaBlip.Position = Kuruma.Position;
                    }
                    // The marker is drawn from 30 m away, and the trigger fires at 3 m.
                    if (World.GetDistance(Game.Player.Character.Position, FleecaJammerPos) < 30f)
                    {
                        World.DrawMarker(MarkerType.VerticalCylinder, FleecaJammerPos, Vector3.Zero, Vector3.Zero,
                       new Vector3(1f, 1f, 2f), Color.Red);
                    }
                    // Everything up to DefendingCops = true runs once per robbery, because
                    // placedJammer is cleared at the start of this branch.
                    if (World.GetDistance(Game.Player.Character.Position, FleecaJammerPos) < 3f)
                    {
                        Function.Call(Hash.PLAY_SOUND_FROM_COORD, Alarm_Sound, "Burglar_Bell", FleecaJammerPos.X, FleecaJammerPos.Y, FleecaJammerPos.Z, "Generic_Alarms", 0, 0, 0);

                        placedJammer = false;
                        // Example: Hackerskill 2 gives 180 countdown steps of 30 ticks each, which
                        // is 5400 ticks of defending. A Hackerskill outside 0 to 5 would leave
                        // Waittime unchanged.
                        if (Hackerskill == 0) Waittime = 225;
                        if (Hackerskill == 1) Waittime = 200;
                        if (Hackerskill == 2) Waittime = 180;
                        if (Hackerskill == 3) Waittime = 150;
                        if (Hackerskill == 4) Waittime = 130;
                        if (Hackerskill == 5) Waittime = 90;
                        // Wanted level 4 is forced here and again on each countdown step, so
                        // losing the cops during the countdown does not last.
                        Game.Player.WantedLevel = 4;
                       DisplayHelpTextThisFrame("~y~ Lester ~w~ :ok the jammer is decoding the safes security, defend the cops");
                        // Pauses this script for 200 ms before the second message replaces the
                        // first.
                        Script.Wait(200);
                        DisplayHelpTextThisFrame("~y~ Lester ~w~ : Time untill Vault Opens : " + Waittime);
                        DefendingCops = true;
                        Random random = new Random();
                        // Random.Next excludes its upper bound, so MaxPay ends up between
                        // 3,500,000 and 11,999,999.
                        MaxPay = random.Next(3500000, 12000000);
                    }

                }
                if (DefendingCops)
                {

                    if (World.GetDistance(Game.Player.Character.Position, VaultPosition) < 3f)
                    {
                        Prop[] Props = World.GetNearbyProps(VaultPosition, 1f);

                        if (Props.Length != 0)
                        {
                            foreach (Prop prop in Props)
                            {
                                if (prop != null)
                                {

                                    if (prop.Rotation.Z >= CloseValue)
                                    {
                                        prop.Rotation = new Vector3(0, 0, OpenValue);
                                    }
                                }
                            }
                        }


                    }


                    // One step takes exactly 30 ticks: the tick that raises timer to 30 also
                    // resets it and lowers Waittime. For example, Waittime 90 lasts 2700 ticks.
                    if (Waittime != 0)
                    {
                        if (timer < 30)
                        {
                            timer++;
                        }
                        if (timer == 30)
                        {
                            timer = 0;
                            Waittime--;
                            Game.Player.WantedLevel = 4;
                            DisplayHelpTextThisFrame("~y~ Lester ~w~: Time untill Vault Opens : " + Waittime);
                        }
                    }
                    // This runs once: clearing DefendingCops stops the block, and VaultOpen hands
                    // control to the drilling code below.
                    if (Waittime == 0)
                    {
                        Function.Call(Hash.STOP_SOUND, Alarm_Sound);
                        DefendingCops = false;
                        VaultOpen = true;
                       DisplayHelpTextThisFrame("~y~ Lester ~w~ : Use the Drill to open the safe Deposit Box");

                    }



                }
                // During VaultOpen the door is moved by CloseAmt on each tick the player is within
                // 3 m, rather than snapped to OpenValue as in the earlier phases.
                if (VaultOpen)
                {
                    if (World.GetDistance(Game.Player.Character.Position, VaultPosition) < 3f)
                    {
                        Prop[] Props = World.GetNearbyProps(VaultPosition, 1f);

                        if (Props.Length != 0)
                        {
                            foreach (Prop prop in Props)
                            {
                                if (prop != null)
                                {

                                    if (prop.Rotation.Z >= CloseValue)
                                    {
                                        prop.Rotation = new Vector3(0, 0, prop.Rotation.Z + CloseAmt);
                                    }
                                }
                            }
                        }


                    }

                    // Everything from the prompts down to the cash grab runs only while the player
                    // is within 2 m of MoneyPosition. Drilling progress, jams and the grab all
                    // stop being processed once the player leaves that radius.
                    if (World.GetDistance(Game.Player.Character.Position, MoneyPosition) < 30f)
                    {
                        World.DrawMarker(MarkerType.VerticalCylinder, MoneyPosition, Vector3.Zero, Vector3.Zero,
                       new Vector3(1f, 1f, 1f), Color.Red);
                    }
                    if (World.GetDistance(Game.Player.Character.Position, MoneyPosition) < 2f)
                    {

                        if(StartDrill)
                        {

                            DisplayHelpTextThisFrame("Press ~INPUT_CONTEXT~ to Stop using the Drill ");

                        }
                        if(!StartDrill)
                        {
                            DisplayHelpTextThisFrame("Press ~INPUT_CONTEXT~ to Use the Drill ");

                        }
                       

                        // A single Context press toggles drilling. Once DrillDone is set the press
                        // no longer toggles anything; holding Context is then read by the cash
                        // grab instead.
                        if (Game.IsControlJustPressed(2, GTA.Control.Context))
                        {
                           
                            if(!DrillDone)
                            {
                                if (StartDrill)
                                {


                                    // The stop path snaps the player back to the drill spot,
                                    // removes the drill, sound and effect, zeroes and redraws the
                                    // meters, clears tasks and unfreezes the player.
                                    StartDrill = false;
                                    
                                    // The standing position and heading for each Bank_Location are
                                    // written out here and in two more places below; they are not
                                    // taken from GetBank. A new location needs an entry in all
                                    // three. Z is the player's current height minus 1.
                                    if (Bank_Location == 0)
                                    {
                                        Game.Player.Character.Heading = 154.00f;

                                        Game.Player.Character.Position = new Vector3(312.3893f, -288.5396f, Game.Player.Character.Position.Z - 1f);
                                    }
                                    if (Bank_Location == 1)
                                    {
                                        Game.Player.Character.Heading = 171.00f;

                                        Game.Player.Character.Position = new Vector3(148.4667f, -1050.335f, Game.Player.Character.Position.Z - 1f);
                                    }
                                    if (Bank_Location == 2)
                                    {
                                        Game.Player.Character.Heading = 159.00f;

                                        Game.Player.Character.Position = new Vector3(-351.9888f, -59.95129f, Game.Player.Character.Position.Z - 1f);
                                    }

                                    if (Bank_Location == 3)
                                    {
                                        Game.Player.Character.Heading = -137.00f;

                                        Game.Player.Character.Position = new Vector3(-1206.698f, -338.2944f, Game.Player.Character.Position.Z - 1f);
                                    }
                                    if (Bank_Location == 4)
                                    {
                                        Game.Player.Character.Heading = -84.00f;

                                        Game.Player.Character.Position = new Vector3(-2952.981f, 484.5934f, Game.Player.Character.Position.Z - 1f);
                                    }

                                    if (Bank_Location == 5)
                                    {
                                        Game.Player.Character.Heading = 17.00f;

                                        Game.Player.Character.Position = new Vector3(1173.558f, 2716.388f, Game.Player.Character.Position.Z - 1f);
                                    }

                                    if (Drill != null)
                                    {
                                        Drill.Delete();
                                    }
                                    if (IsDrilling)
                                    {
                                
                                        DrillScreenStart();
                                    }
                                    Function.Call(Hash.STOP_SOUND, Sound);
                                    // The hash-called check on DrillFX guards the removal, so no
                                    // effect is removed when none is running.
                                    if (Function.Call<bool>((Hash)0x74AFEF0D2E1E409B, DrillFX))
                                    {
                                        Function.Call(Hash.REMOVE_PARTICLE_FX, DrillFX, 0);
                                    }
                                    Speed = 0f;
                                    Temp = 0f;
                                    Pos = 0f;
                                    Function.Call((Hash)0xD0837058AE2E4BEE, scale, "SET_TEMPERATURE", Temp, -1082130432, -1082130432, -1082130432, -1082130432);
                                    Function.Call((Hash)0xD0837058AE2E4BEE, scale, "SET_DRILL_POSITION", Pos, -1082130432, -1082130432, -1082130432, -1082130432);
                                    Function.Call((Hash)0xD0837058AE2E4BEE, scale, "SET_SPEED", Speed, -1082130432, -1082130432, -1082130432, -1082130432);
                                    IsDrilling = false;

                                    // ClearAllImmediately follows ClearAll, so the drilling
                                    // animation is dropped at once rather than blended out.
                                    Game.Player.Character.Task.ClearAll();
                                    Game.Player.Character.Task.ClearAllImmediately();
                                    // The same hash-called native receives false when drilling
                                    // starts and true here, so the two calls are paired across
                                    // start and stop.
                                    Function.Call((Hash)0xED7F7EFE9FABF340, true);

                                    Game.Player.Character.FreezePosition = false;
                                    Game.Player.Character.FreezePosition = false;
                                }
                                else if (!StartDrill)
                                {


                                    // The start path resets the pin flags and meters, loads the
                                    // DRILLING movie, replaces the sound ids, waits for the
                                    // drilling assets, creates the drill prop, freezes the player
                                    // and starts the drilling animation.
                                    StartDrill = true;
                                    if (Bank_Location == 0)
                                    {
                                        Game.Player.Character.Heading = 154.00f;

                                        Game.Player.Character.Position = new Vector3(312.3893f, -288.5396f, Game.Player.Character.Position.Z - 1f);
                                    }
                                    if (Bank_Location == 1)
                                    {
                                        Game.Player.Character.Heading = 171.00f;

                                        Game.Player.Character.Position = new Vector3(148.4667f, -1050.335f, Game.Player.Character.Position.Z - 1f);
                                    }
                                    if (Bank_Location == 2)
                                    {
                                        Game.Player.Character.Heading = 159.00f;

                                        Game.Player.Character.Position = new Vector3(-351.9888f, -59.95129f, Game.Player.Character.Position.Z - 1f);
                                    }
                                    if (Bank_Location == 3)
                                    {
                                        Game.Player.Character.Heading = -137.00f;

                                        Game.Player.Character.Position = new Vector3(-1206.698f, -338.2944f, Game.Player.Character.Position.Z - 1f);
                                    }

                                    if (Bank_Location == 4)
                                    {
                                        Game.Player.Character.Heading = -84.00f;

                                        Game.Player.Character.Position = new Vector3(-2952.981f, 484.5934f, Game.Player.Character.Position.Z - 1f);
                                    }

                                    if (Bank_Location == 5)
                                    {
                                        Game.Player.Character.Heading = 17.00f;

                                        Game.Player.Character.Position = new Vector3(1173.558f, 2716.388f, Game.Player.Character.Position.Z - 1f);
                                    }

                                    triggerLockA = false;
                                    triggerLockB = false;
                                    triggerLockC = false;
                                    triggerLockD = false;
                                    Speed = 0f;
                                    Temp = 0f;
                                    Pos = 0f;
                                    if (IsDrilling)
                                    {
                                        DrillScreenStart();
                                    }
                                    Speed = 0f;
                                    Temp = 0f;
                                    // scale is replaced on every start by the handle a hash-called
                                    // native returns for "DRILLING".
                                    scale = Function.Call<int>((Hash)0xC514489CFB8AF806, "DRILLING");
                                    // There is no timeout; the script stays in this loop, 100 ms
                                    // at a time, until the movie reports loaded.
                                    while (!Function.Call<bool>(Hash.HAS_SCALEFORM_MOVIE_LOADED, scale))
                                    {
                                        Script.Wait(100);
                                    }
                                    Function.Call((Hash)0xD0837058AE2E4BEE, scale, "SET_SPEED", 0f, -1082130432, -1082130432, -1082130432, -1082130432);
                                    Function.Call((Hash)0xD0837058AE2E4BEE, scale, "SET_HOLE_DEPTH", 0.1f, -1082130432, -1082130432, -1082130432, -1082130432);
                                    Function.Call((Hash)0xD0837058AE2E4BEE, scale, "SET_DRILL_POSITION", 0f, -1082130432, -1082130432, -1082130432, -1082130432);
                                    Function.Call((Hash)0xD0837058AE2E4BEE, scale, "SET_TEMPERATURE", 0f, -1082130432, -1082130432, -1082130432, -1082130432);

                                    // 551 sits 202 above the lower jam bound of 349 and 201 below
                                    // the upper bound of 752.
                                    Zone = 551;
                                    // The old ids are stopped and released before fresh ones are
                                    // taken below, so each session plays on new ids.
                                    Function.Call(Hash.STOP_SOUND, Sound);
                                    Function.Call(Hash.STOP_SOUND, FailSound);
                                    Function.Call(Hash.RELEASE_SOUND_ID, Sound);
                                    Function.Call(Hash.RELEASE_SOUND_ID, FailSound);

                                    if (Function.Call<bool>((Hash)0x74AFEF0D2E1E409B, DrillFX))
                                    {
                                        Function.Call(Hash.REMOVE_PARTICLE_FX, DrillFX, 0);
                                    }

                                    if (Drill != null)
                                    {
                                        Drill.Delete();
                                    }


                                    // The player is switched to unarmed so no weapon is in hand
                                    // while the drill prop is held.
                                    Game.Player.Character.Weapons.Give(WeaponHash.Unarmed, 0, true, true);

                                    Function.Call((Hash)0xED7F7EFE9FABF340, false);
                                    Game.Player.Character.FreezePosition = true;
                                    Sound = Function.Call<int>(Hash.GET_SOUND_ID);
                                    PinSound = Function.Call<int>(Hash.GET_SOUND_ID);
                                    FailSound = Function.Call<int>(Hash.GET_SOUND_ID);
                                    // Because the conditions are joined with &&, the loop keeps
                                    // waiting only while every check is false, and ends as soon as
                                    // any one of them returns true.
                                    while (!Function.Call<bool>(Hash.HAS_ANIM_DICT_LOADED, "anim@heists@fleeca_bank@drilling")
                                        && !Function.Call<bool>((Hash)0x8702416E512EC454, "fm_mission_controler")
                                        && !Function.Call<bool>((Hash)0xFE02FFBED8CA9D99, "HEIST_FLEECA_DRILL", 0, -1)
                                        && !Function.Call<bool>((Hash)0xFE02FFBED8CA9D99, "HEIST_FLEECA_DRILL_2", 0, -1)
                                        && !Function.Call<bool>((Hash)0xFE02FFBED8CA9D99, "DLC_MPHEIST\\HEIST_FLEECA_DRILL", 0, -1)
                                        && !Function.Call<bool>((Hash)0xFE02FFBED8CA9D99, "DLC_MPHEIST\\HEIST_FLEECA_DRILL_2", 0, -1)
                                        && !Function.Call<bool>((Hash)0xFE02FFBED8CA9D99, "SAFE_CRACK", 0, -1)
                                        && !Function.Call<bool>((Hash)0xFE02FFBED8CA9D99, "DLC_Biker_Cracked_Sounds", 0, -1)
                                        && !Function.Call<bool>((Hash)0xFE02FFBED8CA9D99, "HUD_MINI_GAME_SOUNDSET", 0, -1)
                                        && !Function.Call<bool>((Hash)0xFE02FFBED8CA9D99, "MissionFailedSounds", 0, -1)
                                        && !Function.Call<bool>((Hash)0xFE02FFBED8CA9D99, "dlc_heist_fleeca_bank_door_sounds", 0, -1)
                                        && !Function.Call<bool>((Hash)0xFE02FFBED8CA9D99, "vault_door", 0, -1)
                                        && !Function.Call<bool>((Hash)0x2F844A8B08D76685, "Alarms", 0, -1)
                                        && !Function.Call<bool>((Hash)0xFE02FFBED8CA9D99, "DLC_HEIST_FLEECA_SOUNDSET", 0, -1))

                                    {

                                        Script.Wait(100);
                                    }

                                    // Request waits up to 10000 ms for the model. The prop is
                                    // created at the player, frozen, given no collision and made
                                    // invincible.
                                    Model drillModel = new Model("hei_prop_heist_drill");
                                    drillModel.Request(10000);
                                    Prop prop = World.CreateProp(drillModel, Game.Player.Character.Position, false, false);
                                    IsDrilling = true;

                                    prop.FreezePosition = true;
                                    prop.HasCollision = false;
                                    // The prop, the player and the PH_R_Hand bone index are passed
                                    // with zero offsets to a hash-called native.
                                    Function.Call((Hash)0x6B9BBD38AB0796DF, prop, Game.Player.Character, Game.Player.Character.GetBoneIndex(Bone.PH_R_Hand), 0f, 0f, 0f, 0f, 0f, 0f, 0, 0, 0, 0, 2, 1);
                                    prop.IsInvincible = true;
                                    // Only the model request is released here; the created prop
                                    // stays and is kept in Drill.
                                    drillModel.MarkAsNoLongerNeeded();
                                    Drill = prop;


                                    Game.Player.Character.Task.PlayAnimation("anim@heists@fleeca_bank@drilling", "drill_right_end", 1f, -1, true, -1);
                                    Game.Player.Character.FreezePosition = true;
                                }
                            }

                            
                        }
                        if (StartDrill)
                        {
                            // Completion is checked before the jam checks. On the tick Pos reaches
                            // 0.9, DrillDone is set here and the DrillDone block further down
                            // tears the drill down on that same tick.
                            if (Pos >= 0.9f)
                            {
                                DrillDone = true;
                                
                                if (Bank_Location == 0)
                                {
                                    Game.Player.Character.Heading = 154.00f;

                                    Game.Player.Character.Position = new Vector3(312.3893f, -288.5396f, Game.Player.Character.Position.Z - 1f);
                                }
                                if (Bank_Location == 1)
                                {
                                    Game.Player.Character.Heading = 171.00f;

                                    Game.Player.Character.Position = new Vector3(148.4667f, -1050.335f, Game.Player.Character.Position.Z - 1f);
                                }
                                if (Bank_Location == 2)
                                {
                                    Game.Player.Character.Heading = 159.00f;

                                    Game.Player.Character.Position = new Vector3(-351.9888f, -59.95129f, Game.Player.Character.Position.Z - 1f);
                                }
                                if (Bank_Location == 3)
                                {
                                    Game.Player.Character.Heading = -137.00f;

                                    Game.Player.Character.Position = new Vector3(-1206.698f, -338.2944f, Game.Player.Character.Position.Z - 1f);
                                }

                                if (Bank_Location == 4)
                                {
                                    Game.Player.Character.Heading = -84.00f;

                                    Game.Player.Character.Position = new Vector3(-2952.981f, 484.5934f, Game.Player.Character.Position.Z - 1f);
                                }

                                if (Bank_Location == 5)
                                {
                                    Game.Player.Character.Heading = 17.00f;

                                    Game.Player.Character.Position = new Vector3(1173.558f, 2716.388f, Game.Player.Character.Position.Z - 1f);
                                }
                                // Unfreezing here lets the player move again once the drill is
                                // done, even though the teardown runs further down.
                                Game.Player.Character.FreezePosition = false;
                            }
                            if (Drill != null)
                            {

                                // Overheating resets Pos to 0 as well as Temp and Speed, so the
                                // whole attempt starts over. A Zone jam below only resets Zone.
                                if (Temp >= 3f)
                                {
                                    Pos = 0f;
                                    Temp = 0f;
                                    Speed = 0f;
                                    this.DrillScreen(Zone);
                                    Function.Call(Hash.STOP_SOUND, Sound);
                                    Function.Call(Hash.RELEASE_SOUND_ID, Sound);
                                    Function.Call(Hash.REMOVE_PARTICLE_FX, DrillFX, 0);
                                    Function.Call(Hash.PLAY_SOUND_FROM_ENTITY, FailSound, "Drill_Jam", Game.Player.Character, "DLC_HEIST_FLEECA_SOUNDSET", 1, 20);
                                    Game.Player.Character.Task.PlayAnimation("anim@heists@fleeca_bank@drilling", "drill_straight_fail", 1f, -1, true, -1f);

                                }
                                if (IsDrilling)
                                {
                                    // Drifting out of the safe Zone band re-centres Zone at 551
                                    // and plays the jam sound and failure animation, but keeps Pos
                                    // and Temp.
                                    if (Zone <= 349f || Zone >= 752f)
                                    {
                                        Zone = 551f;
                                        Function.Call(Hash.STOP_SOUND, Sound);
                                        Function.Call(Hash.RELEASE_SOUND_ID, Sound);
                                        Function.Call(Hash.REMOVE_PARTICLE_FX, DrillFX, 0);
                                        Function.Call(Hash.PLAY_SOUND_FROM_ENTITY, FailSound, "Drill_Jam", Game.Player.Character, "DLC_HEIST_FLEECA_SOUNDSET", 1, 20);
                                        Game.Player.Character.Task.PlayAnimation("anim@heists@fleeca_bank@drilling", "drill_straight_fail", 1f, -1, true, -1f);
                                    }
                                    // Cooling applies on any tick with neither up nor down held,
                                    // whatever the handbrake does. Both values drop by 0.1 only
                                    // while they are at or above 0, so they can settle at about
                                    // −0.1.
                                    if (!Game.IsControlPressed(2, GTA.Control.MoveDownOnly)  && !Game.IsControlPressed(2, GTA.Control.MoveUpOnly))
                                    {

                                        if (Speed >= 0f)
                                        {
                                            Speed -= 0.1f;
                                        }
                                        if (Temp >= 0f)
                                        {
                                            Temp -= 0.1f;
                                        }
                                        DrillScreen(Zone);

                                    }
                                    // Progress needs the handbrake control held together with up
                                    // or down. If both are held, both blocks below run on the same
                                    // tick.
                                    if (Game.IsControlPressed(2, GTA.Control.VehicleHandbrake))
                                    {

                                        if (Game.IsControlPressed(2, GTA.Control.MoveDownOnly))
                                        {

                                            // Random.Next(1, 3) returns 1 or 2.
                                            Random random = new Random();
                                            this.Zone += random.Next(1, 3);
                                            // Example with Hackerskill 5 and only the down key:
                                            // Temp reaches 1.8 after 120 ticks, with Pos at about
                                            // 0.6. Pos then gains 0.0008 a tick, and 80 ticks
                                            // later Temp hits 3 with Pos near 0.664, which resets
                                            // the attempt. Steady input alone cannot finish; the
                                            // player has to let go and cool off.
                                            Temp += 0.015f;
                                            if (Temp < 1.8f)
                                            {
                                                Speed += 0.1f;
                                                if (Hackerskill == 0) Pos += 0.0005f;
                                                if (Hackerskill == 1) Pos += 0.001f;
                                                if (Hackerskill == 2) Pos += 0.002f;
                                                if (Hackerskill == 3) Pos += 0.003f;
                                                if (Hackerskill == 4) Pos += 0.004f;
                                                if (Hackerskill == 5) Pos += 0.005f;
                                            }
                                            else if (Temp >= 1.8f)
                                            {
                                                Speed += 0.05f;
                                                if (Hackerskill == 0) Pos += 0.0002f;
                                                if (Hackerskill == 1) Pos += 0.0003f;
                                                if (Hackerskill == 2) Pos += 0.0005f;
                                                if (Hackerskill == 3) Pos += 0.0006f;
                                                if (Hackerskill == 4) Pos += 0.0007f;
                                                if (Hackerskill == 5) Pos += 0.0008f;
                                            }

                                            DrillScreen(Zone);
                                            // A still-playing pin sound is stopped and released
                                            // before the threshold checks may play the next one.
                                            if (!Function.Call<bool>(Hash.HAS_SOUND_FINISHED, PinSound))
                                            {
                                                Function.Call(Hash.STOP_SOUND, PinSound);
                                                Function.Call(Hash.RELEASE_SOUND_ID, PinSound);
                                            }
                                            // Several thresholds can be crossed on the same tick;
                                            // each still fires only once because its flag stays
                                            // set until the next drill start.
                                            if (this.Pos >= 0.326f)
                                            {
                                                if (!this.triggerLockA)
                                                {
                                                    Function.Call(Hash.PLAY_SOUND_FRONTEND, this.PinSound, "Drill_Pin_Break", "DLC_HEIST_FLEECA_SOUNDSET", true);
                                                    this.triggerLockA = true;
                                                }
                                            }
                                            if (this.Pos >= 0.476f)
                                            {
                                                if (!this.triggerLockB)
                                                {
                                                    Function.Call(Hash.PLAY_SOUND_FRONTEND, this.PinSound, "Drill_Pin_Break", "DLC_HEIST_FLEECA_SOUNDSET", true);
                                                    this.triggerLockB = true;
                                                }
                                            }
                                                    if (this.Pos >= 0.625f)
                                                    {
                                                        if (!this.triggerLockC)
                                                        {
                                                            Function.Call(Hash.PLAY_SOUND_FRONTEND, this.PinSound, "Drill_Pin_Break", "DLC_HEIST_FLEECA_SOUNDSET", true);
                                                            this.triggerLockC = true;
                                                        }
                                                    }
                                                            if (this.Pos >= 0.776f)
                                                            {
                                                                if (!this.triggerLockD)
                                                                {
                                                                    Function.Call(Hash.PLAY_SOUND_FRONTEND, this.PinSound, "Drill_Pin_Break", "DLC_HEIST_FLEECA_SOUNDSET", true);
                                                                    this.triggerLockD = true;
                                                                }
                                                            }
                                            DrillScreen(Zone);
                                        }
                                        // The up key trades heat for speed: Temp rises by 0.075 a
                                        // tick, so it reaches 1.8 after about 24 ticks and 3 after
                                        // about 16 more. At Hackerskill 5 that gives about 0.19 of
                                        // Pos before the slowdown.
                                        if (Game.IsControlPressed(2, GTA.Control.MoveUpOnly))
                                        {
                                            Random random2 = new Random();
                                            Zone -= random2.Next(1, 3);
                                             Temp += 0.075f;
                                            if (Temp < 1.8f)
                                            {
                                                Speed += 0.05f;
                                                if (Hackerskill == 0) Pos += 0.002f;
                                                if (Hackerskill == 1) Pos += 0.003f;
                                                if (Hackerskill == 2) Pos += 0.004f;
                                                if (Hackerskill == 3) Pos += 0.005f;
                                                if (Hackerskill == 4) Pos += 0.006f;
                                                if (Hackerskill == 5) Pos += 0.008f;
                                            }
                                            else if (Temp >= 1.8f)
                                            {
                                                Speed += 0.01f;
                                                if (Hackerskill == 0) Pos += 0.0005f;
                                                if (Hackerskill == 1) Pos += 0.0006f;
                                                if (Hackerskill == 2) Pos += 0.0007f;
                                                if (Hackerskill == 3) Pos += 0.0008f;
                                                if (Hackerskill == 4) Pos += 0.0009f;
                                                if (Hackerskill == 5) Pos += 0.001f;
                                            }

                                            DrillScreen(Zone);
                                            if (!Function.Call<bool>(Hash.HAS_SOUND_FINISHED, PinSound))
                                            {
                                                Function.Call(Hash.STOP_SOUND, PinSound);
                                                Function.Call(Hash.RELEASE_SOUND_ID, PinSound);
                                            }
                                            if (this.Pos >= 0.326f)
                                            {
                                                if (!this.triggerLockA)
                                                {
                                                    Function.Call(Hash.PLAY_SOUND_FRONTEND, this.PinSound, "Drill_Pin_Break", "DLC_HEIST_FLEECA_SOUNDSET", true);
                                                    this.triggerLockA = true;
                                                }
                                            }
                                            if (this.Pos >= 0.476f)
                                            {
                                                if (!this.triggerLockB)
                                                {
                                                    Function.Call(Hash.PLAY_SOUND_FRONTEND, this.PinSound, "Drill_Pin_Break", "DLC_HEIST_FLEECA_SOUNDSET", true);
                                                    this.triggerLockB = true;
                                                }
                                            }
                                            if (this.Pos >= 0.625f)
                                            {
                                                if (!this.triggerLockC)
                                                {
                                                    Function.Call(Hash.PLAY_SOUND_FRONTEND, this.PinSound, "Drill_Pin_Break", "DLC_HEIST_FLEECA_SOUNDSET", true);
                                                    this.triggerLockC = true;
                                                }
                                            }
                                            if (this.Pos >= 0.776f)
                                            {
                                                if (!this.triggerLockD)
                                                {
                                                    Function.Call(Hash.PLAY_SOUND_FRONTEND, this.PinSound, "Drill_Pin_Break", "DLC_HEIST_FLEECA_SOUNDSET", true);
                                                    this.triggerLockD = true;
                                                }
                                            }
                                            DrillScreen(Zone);
                                        }

                                    }
                                }

                                if (IsDrilling)
                                {

                                    // With no drilling keys held, the sounds are released, the
                                    // debris effect is removed and the idle pose is played. This
                                    // is also what lets the handbrake branch below start the
                                    // effect again on the next press.
                                    if ((!Game.IsControlPressed(2, GTA.Control.VehicleHandbrake) && ((!(Game.IsControlPressed(2, GTA.Control.MoveDownOnly))) && (!(Game.IsControlPressed(2, GTA.Control.MoveUpOnly))))))
                                    {
                                        Function.Call(Hash.STOP_SOUND, FailSound);
                                        Function.Call(Hash.STOP_SOUND, Sound);
                                        Function.Call(Hash.RELEASE_SOUND_ID, Sound);
                                        Function.Call(Hash.RELEASE_SOUND_ID, FailSound);
                                        Function.Call(Hash.REMOVE_PARTICLE_FX, DrillFX, 0);
                                        Game.Player.Character.Task.PlayAnimation("anim@heists@fleeca_bank@drilling", "drill_straight_idle", 6f, -1, true, -1f);

                                    }



                                    // The IS_ENTITY_PLAYING_ANIM guard on drill_right_end means
                                    // this block runs only while that animation is not playing.
                                    // Once the up or down branch starts it, the sound, effect and
                                    // animation are not restarted on every tick.
                                    if ((Game.IsControlPressed(2, GTA.Control.VehicleHandbrake) && !(Function.Call<bool>(Hash.IS_ENTITY_PLAYING_ANIM, Game.Player.Character, "anim@heists@fleeca_bank@drilling", "drill_right_end", 3))))
                                    {
                                        // In range, the handbrake alone plays the idle pose; the
                                        // up and down branches below can still replace it on the
                                        // same tick.
                                        if (Zone > 349f && Zone < 752f)
                                        {
                                            Function.Call(Hash.STOP_SOUND, FailSound);
                                            Function.Call(Hash.STOP_SOUND, Sound);
                                            Function.Call(Hash.RELEASE_SOUND_ID, Sound);
                                            Function.Call(Hash.RELEASE_SOUND_ID, FailSound);
                                            Game.Player.Character.Task.PlayAnimation("anim@heists@fleeca_bank@drilling", "drill_straight_idle", 6f, -1, true, -1f);
                                        }
                                        else
                                        {
                                            Function.Call(Hash.STOP_SOUND, Sound);
                                            Function.Call(Hash.RELEASE_SOUND_ID, Sound);
                                            Function.Call(Hash.REMOVE_PARTICLE_FX, DrillFX, 0);
                                            Function.Call(Hash.PLAY_SOUND_FROM_ENTITY, FailSound, "Drill_Jam", Game.Player.Character, "DLC_HEIST_FLEECA_SOUNDSET", 1, 20);
                                            Game.Player.Character.Task.PlayAnimation("anim@heists@fleeca_bank@drilling", "drill_straight_fail", 1f, -1, true, -1f);
                                        }




                                        // The drill sound is restarted only after the previous one
                                        // has finished, so it is not stacked.
                                        if ((Game.IsControlPressed(2, GTA.Control.MoveUpOnly) && !(Function.Call<bool>(Hash.IS_ENTITY_PLAYING_ANIM, Game.Player.Character, "anim@heists@fleeca_bank@drilling", "drill_right_end", 3))))
                                        {


                                            if (Zone > 349f && Zone < 752f)
                                            {
                                                DrillScreen(Zone);
                                                if (Function.Call<bool>(Hash.HAS_SOUND_FINISHED, Sound))
                                                {
                                                    Function.Call(Hash.PLAY_SOUND_FROM_ENTITY, Sound, "Drill", Drill, "DLC_HEIST_FLEECA_SOUNDSET", 1, 0);
                                                }
                                                // This hash-called native takes the same
                                                // "fm_mission_controler" name that the load loop
                                                // polls, before the debris effect is started on the
                                                // drill.
                                                Function.Call((Hash)0x6C38AF3693A69A91, "fm_mission_controler");
                                                // DrillFX is taken from a hash-called native given
                                                // "scr_drill_debris", the Drill prop, an offset and
                                                // a rotation. SET_PARTICLE_FX_LOOPED_EVOLUTION then
                                                // sets its "power" to 0.7.
                                                DrillFX = Function.Call<int>((Hash)0x6F60E89A7B64EE1D, "scr_drill_debris", Drill, 0f, -0.55f, 0.01f, 90f, 90f, 90f, 0.8f, 0, 0, 0);
                                                Function.Call(Hash.SET_PARTICLE_FX_LOOPED_EVOLUTION, DrillFX, "power", 0.7f, 0);
                                                Game.Player.Character.Task.PlayAnimation("anim@heists@fleeca_bank@drilling", "drill_right_end", 3f, -1, true, -1f);
                                            }
                                            else
                                            {
                                                Zone = 551f;
                                                Function.Call(Hash.STOP_SOUND, Sound);
                                                Function.Call(Hash.RELEASE_SOUND_ID, Sound);
                                                Function.Call(Hash.REMOVE_PARTICLE_FX, DrillFX, 0);
                                                Function.Call(Hash.PLAY_SOUND_FROM_ENTITY, FailSound, "Drill_Jam", Game.Player.Character, "DLC_HEIST_FLEECA_SOUNDSET", 1, 20);
                                                Game.Player.Character.Task.PlayAnimation("anim@heists@fleeca_bank@drilling", "drill_straight_fail", 1f, -1, true, -1f);
                                            }
                                        }
                                        // Mirrors the up-key branch above; both can run on the
                                        // same tick if both keys are held.
                                        if (Game.IsControlPressed(2, GTA.Control.MoveDownOnly) && !Function.Call<bool>(Hash.IS_ENTITY_PLAYING_ANIM, Game.Player.Character, "anim@heists@fleeca_bank@drilling", "drill_right_end", 3))
                                        {
                                            if (this.Zone > 349f & this.Zone < 752f)
                                            {
                                                DrillScreen(Zone);
                                                if (Function.Call<bool>(Hash.HAS_SOUND_FINISHED, Sound))
                                                {
                                                    Function.Call(Hash.PLAY_SOUND_FROM_ENTITY, Sound, "Drill", Drill, "DLC_HEIST_FLEECA_SOUNDSET", 1, 0);
                                                }
                                                Function.Call((Hash)0x6C38AF3693A69A91, "fm_mission_controler");
                                                DrillFX = Function.Call<int>((Hash)0x6F60E89A7B64EE1D, "scr_drill_debris", Drill, 0f, -0.55f, 0.01f, 90f, 90f, 90f, 0.8f, 0, 0, 0);
                                                Function.Call(Hash.SET_PARTICLE_FX_LOOPED_EVOLUTION, DrillFX, "power", 0.7f, 0);
                                                Game.Player.Character.Task.PlayAnimation("anim@heists@fleeca_bank@drilling", "drill_right_end", 3f, -1, true, -1f);

                                            }
                                            else
                                            {
                                                Zone = 551f;
                                                Function.Call(Hash.STOP_SOUND, Sound);
                                                Function.Call(Hash.RELEASE_SOUND_ID, Sound);
                                                Function.Call(Hash.REMOVE_PARTICLE_FX, DrillFX, 0);
                                                Function.Call(Hash.PLAY_SOUND_FROM_ENTITY, FailSound, "Drill_Jam", Game.Player.Character, "DLC_HEIST_FLEECA_SOUNDSET", 1, 20);
                                                Game.Player.Character.Task.PlayAnimation("anim@heists@fleeca_bank@drilling", "drill_straight_fail", 1f, -1, true, -1f);
                                            }

                                        }

                                    }
                                }
                            }
                        }
                        // The teardown inside runs once, because it clears IsDrilling. Everything
                        // after it runs on every tick the player stands within 2 m of
                        // MoneyPosition once the drill is done.
                        if (DrillDone)
                        {
                            if (IsDrilling)
                            {
                                if (Drill != null)
                                {
                                    Drill.Delete();
                                }
                                if (IsDrilling)
                                {
                                   
                                 DrillScreenStart();
                                }
                                // FailSound is released here but not stopped, and Sound is stopped
                                // three times in this teardown.
                                Function.Call(Hash.STOP_SOUND, Sound);
                                Function.Call(Hash.STOP_SOUND, Sound);
                                Function.Call(Hash.RELEASE_SOUND_ID, FailSound);
                                if (Function.Call<bool>((Hash)0x74AFEF0D2E1E409B, DrillFX))
                                {
                                    Function.Call(Hash.REMOVE_PARTICLE_FX, DrillFX, 0);
                                }
                                Speed = 0f;
                                Temp = 0f;
                                Pos = 0f;
                                Function.Call((Hash)0xD0837058AE2E4BEE, scale, "SET_TEMPERATURE", Temp, -1082130432, -1082130432, -1082130432, -1082130432);
                                Function.Call((Hash)0xD0837058AE2E4BEE, scale, "SET_DRILL_POSITION", Pos, -1082130432, -1082130432, -1082130432, -1082130432);
                                Function.Call((Hash)0xD0837058AE2E4BEE, scale, "SET_SPEED", Speed, -1082130432, -1082130432, -1082130432, -1082130432);
                                IsDrilling = false;

                                Game.Player.Character.Task.ClearAll();
                                Game.Player.Character.Task.ClearAllImmediately();
                                Function.Call((Hash)0xED7F7EFE9FABF340, true);

                                Game.Player.Character.FreezePosition = false;
                                Function.Call(Hash.STOP_SOUND, Sound);
                                IsDrilling = false;
                            }
                            Game.Player.Character.FreezePosition = false;
                            if (Hackerskill == 0) Waittime = 225;
                            if (Hackerskill == 1) Waittime = 200;
                            if (Hackerskill == 2) Waittime = 180;
                            if (Hackerskill == 3) Waittime = 150;
                            if (Hackerskill == 4) Waittime = 130;
                            if (Hackerskill == 5) Waittime = 90;
                            // While the player stays by the money, wanted level 4 is forced every
                            // tick. The escape phase can only see a wanted level of 0 after the
                            // player leaves this 2 m radius.
                            Game.Player.WantedLevel = 4;

                            // When CurrentPay equals MaxPay both conditions hold; both prompts are
                            // issued and the one marked (MAX) is issued last.
                            if (CurrentPay <= MaxPay)
                            {

                                DisplayHelpTextThisFrame("Press ~INPUT_CONTEXT~ to grab money, Cash Secured : $" + CurrentPay.ToString("N"));


                            }
                            if (CurrentPay >= MaxPay)
                            {

                                DisplayHelpTextThisFrame("Press ~INPUT_CONTEXT~ to grab money, Cash Secured : $" + CurrentPay.ToString("N") + " (MAX) ");


                            }
                            // IsControlPressed fires on every tick Context is held, not once per
                            // press. The <= test lets the last grab go past MaxPay: from 3,490,000
                            // against a MaxPay of 3,500,000, one more grab can reach 3,614,999.
                            if (Game.IsControlPressed(2, GTA.Control.Context))
                            {
                                if (CurrentPay <= MaxPay)
                                {

                                    Random random = new Random();
                                    CurrentPay+= random.Next(25000, 125000);
                                    // The 100 ms wait spaces successive grabs while Context is
                                    // held.
                                    Script.Wait(100);
                                    // The LoadMPData audio flag is turned on only around the cash
                                    // sound and turned off again afterwards.
                                    Audio.SetAudioFlag("LoadMPData", true);
                                    Audio.PlaySoundFrontend("LOCAL_PLYR_CASH_COUNTER_COMPLETE", "DLC_HEISTS_GENERAL_FRONTEND_SOUNDS");
                                    Audio.SetAudioFlag("LoadMPData", false);


                                }
                            }
                            // The notice shows once, on the tick the escape phase is armed.
                            if (!escapingcops)
                                UI.Notify("~y~ Lester ~w~ : Load up as much money as you can, then head to the getaway car and escape the cops!");

                            // Set on every tick here, so escapingcops stays true while the player
                            // remains by the money.
                            escapingcops = true;
                           
                            Bank.ShowRoute = false;
                        }
                    }
                }
                // This phase ends the first tick the wanted level is 0, and hands over to
                // HeadingtoFactory.
                if (escapingcops)
                {

                    if (InsurgentBlip != null)
                    {
                        InsurgentBlip.Position = Insurgent.Position;
                    }
                    if (KurumaBlip != null)
                    {
                        KurumaBlip.Position = Kuruma.Position;
                    }
                    // The wanted level is read after the DrillDone block, so while the player is
                    // still by the money the forced level 4 keeps this from passing.
                    if (Game.Player.WantedLevel == 0)
                    {

                        DisplayHelpTextThisFrame("~y~ Lester ~w~ : go to the factory to get the money");
                        escapingcops = false;
                        HeadingtoFactory = true;
                    }


                }
                if (HeadingtoFactory)
                {
                    Bank.ShowRoute = false;
                    if (InsurgentBlip != null)
                    {
                        InsurgentBlip.Position = Insurgent.Position;
                    }
                    if (KurumaBlip != null)
                    {
                        KurumaBlip.Position = Kuruma.Position;
                    }
                    // Both the factory marker and the payout require no wanted level, so cops
                    // gained on the way must be lost first.
                    if (Game.Player.WantedLevel == 0)
                    {
                        if (World.GetDistance(Game.Player.Character.Position, FactoryPos) < 100f)
                        {
                            World.DrawMarker(MarkerType.VerticalCylinder, FactoryPos, Vector3.Zero, Vector3.Zero,
                           new Vector3(6f, 6f, 2f), Color.Red);
                        }
                        if (World.GetDistance(Game.Player.Character.Position, FactoryPos) < 4f)
                        {
                            Function.Call(Hash.STOP_SOUND, Sound);
                            Function.Call(Hash.SET_PED_COMPONENT_VARIATION, Game.Player.Character, 9, 0, 0, true);
                            // Starts at 1 for the player. Each hired teammate still alive adds
                            // one, giving 1 to 4.
                            int CrewAlive = 1;
                            if (RobberA != null)
                            {
                                if (RobberA.IsAlive)
                                {
                                    CrewAlive++;
                                }
                            }
                            if (RobberB != null)
                            {
                                if (RobberB.IsAlive)
                                {
                                    CrewAlive++;
                                }
                            }
                            if (RobberC != null)
                            {
                                if (RobberC.IsAlive)
                                {
                                    CrewAlive++;
                                }
                            }

                            // PlayerCut can be negative when little was grabbed. The payout below
                            // then lowers the player's money. For example, 3,000,000 grabbed
                            // against a crew cost of 346,500 gives 2,653,500.
                            float PlayerCut = CurrentPay - TotalCost;
                            MissionScreen MissionScreen = new MissionScreen();
                            MissionScreen.SetPass("", (int)PlayerCut, (int)TotalCost, "The Player has died", CrewAlive, HeistTime, 1);
                            HeistTime = 0;
                            // Crew, vehicles and blips are deleted behind a 300 ms fade so the
                            // player does not see them vanish.
                            Game.FadeScreenOut(300);
                            Script.Wait(300);
                            if (RobberA != null)
                            {
                                RobberA.Delete();
                            }
                            if (RobberB != null)
                            {
                                RobberB.Delete();
                            }
                            if (RobberC != null)
                            {
                                RobberC.Delete();
                            }
                            if (Insurgent != null)
                            {
                                Insurgent.Delete();
                            }
                            if (Kuruma != null)
                            {
                                Kuruma.Delete();
                            }
                            if (InsurgentBlip != null)
                            {
                                InsurgentBlip.Remove();
                            }
                            if (KurumaBlip != null)
                            {
                                KurumaBlip.Remove();
                            }
                            Script.Wait(300);
                            Game.FadeScreenIn(300);
                            DisplayHelpTextThisFrame("~y~ Lester ~w~ : Fleeca Heist #" + Bank_Location + " Complete");
                            InHeist = false;
                            // The cut is truncated to an int before being added.
                            Game.Player.Money += (int)PlayerCut;
                            HeadingtoFactory = false;
                            VaultOpen = false;
                            // Stage 1 is saved, so the next START goes back to the bank choice and
                            // scouting leg.
                            HeistStage = 1;

                            Config.SetValue<int>("FLEECA", "HeistStage", HeistStage);
                            Config.Save();
                            GTA.UI.Notify("~b~ Heist Complete ~w~");
                            GTA.UI.Notify("~b~ Player Cut ~w~ : $" + PlayerCut.ToString("N"));
                            GTA.UI.Notify("~b~ Crew Cut ~w~ : $" + TotalCost.ToString("N"));

                        }
                    }

                }
            }
            // Runs once per death: InHeist is cleared inside, and only the placedJammer phase sets
            // it again. Deaths during the preparation legs never reach this block.
            if (!Game.Player.IsAlive && InHeist)
            {
                if (InHeist)
                {
                    Function.Call(Hash.STOP_SOUND, Sound);
                    Function.Call(Hash.SET_PED_COMPONENT_VARIATION, Game.Player.Character, 9, 0, 0, true);
                    InHeist = false;
                    

                    // The teardown matches the payout's, but HeistStage is not changed, so the
                    // next START reopens the stage 4 crew menu.
                    Game.FadeScreenOut(300);
                    Script.Wait(300);
                    if (RobberA != null)
                    {
                        RobberA.Delete();
                    }
                    if (RobberB != null)
                    {
                        RobberB.Delete();
                    }
                    if (RobberC != null)
                    {
                        RobberC.Delete();
                    }
                    if (Insurgent != null)
                    {
                        Insurgent.Delete();
                    }
                    if (Kuruma != null)
                    {
                        Kuruma.Delete();
                    }
                    if (InsurgentBlip != null)
                    {
                        InsurgentBlip.Remove();
                    }
                    if (KurumaBlip != null)
                    {
                        KurumaBlip.Remove();
                    }
                    Script.Wait(300);
                    Game.FadeScreenIn(300);
                    // Every robbery phase flag is cleared so no phase block runs after respawn.
                    placedJammer = false;
                    DefendingCops = false;
                    HeadingtoFactory = false;
                    escapingcops = false;
                    VaultOpen = false;

                    DisplayHelpTextThisFrame("~y~ Lester ~w~ : Fleeca Heist #" + Bank_Location + " Failed");
                    // A 20 second pause. For that time this script's ticks, including menu
                    // processing, do not run.
                    Script.Wait(20000);
                    GTA.UI.Notify("~b~ The Fleeca Heist was failed!~w~");
                    MissionScreen MissionScreen = new MissionScreen();

                    // HeistTime is read here before being reset on the next line.
                    MissionScreen.SetFail("", 0, 0, "you Died!", 0, HeistTime, 1);
                    HeistTime = 0;
                }


            }



            // Stage 3 spawns cops once near the Kuruma, makes them visible and hostile as the
            // player closes in, and ends when the player takes the driver seat of either vehicle.
            if (SecuringVehicle)
            {

                if (Kuruma != null)
                {



                    if (World.GetDistance(Game.Player.Character.Position, Kuruma.Position) < 100f)
                    {
                        // CreateEnemy keeps the spawn to once per stage 3 run; SetupHeist clears
                        // it again.
                        if (!CreateEnemy)
                        {


                            CreateEnemy = true;

                            // Cops from an earlier run are deleted first, so repeated stage 3 runs
                            // do not leave extra groups.
                            foreach (Ped Heli in Peds)
                            {
                                if (Heli != null)
                                {
                                    Heli.Delete();
                                }
                            }
                            // Random.Next(30, 150) gives 30 to 149. Negated, that is a heading of
                            // −149 to −30 shared by all seven cops.
                            Random random = new Random();
                            int spawn = random.Next(30, 150);
                            spawn = spawn * -1;
                            // The seven fixed spawn points lie within a few metres of
                            // FleecaKurumaSpawn, all at height 38.
                            Ped copSpawn1 = World.CreatePed(new Model(1161072059), new Vector3(-4.7464f, -1063.23f, 38.0000f), spawn);
                            copSpawn1.Weapons.Give(WeaponHash.CarbineRifle, 9999, true, true);
                            Peds.Add(copSpawn1);
                            Ped copSpawn2 = World.CreatePed(new Model(1161072059), new Vector3(-8.22f, -1056.82f, 38.0000f), spawn);
                            copSpawn2.Weapons.Give(WeaponHash.CarbineRifle, 9999, true, true);
                            Peds.Add(copSpawn2);
                            Ped copSpawn3 = World.CreatePed(new Model(1161072059), new Vector3(-1.344f, -1076.11f, 38.0000f), spawn);
                            copSpawn3.Weapons.Give(WeaponHash.CarbineRifle, 9999, true, true);
                            Peds.Add(copSpawn3);
                            Ped copSpawn4 = World.CreatePed(new Model(1161072059), new Vector3(-4.5322f, -1075.14f, 38.0000f), spawn);
                            copSpawn4.Weapons.Give(WeaponHash.CarbineRifle, 9999, true, true);
                            Peds.Add(copSpawn4);
                            Ped copSpawn5 = World.CreatePed(new Model(1161072059), new Vector3(-3.5592f, -1070.26f, 38.0000f), spawn);
                            copSpawn5.Weapons.Give(WeaponHash.CarbineRifle, 9999, true, true);
                            Peds.Add(copSpawn5);
                            Ped copSpawn6 = World.CreatePed(new Model(1161072059), new Vector3(-15.012f, -1070.36f, 38.0000f), spawn);
                            copSpawn6.Weapons.Give(WeaponHash.CarbineRifle, 9999, true, true);
                            Peds.Add(copSpawn6);
                            Ped copSpawn7 = World.CreatePed(new Model(1161072059), new Vector3(-12.9817f, -1064.91f, 38.0000f), spawn);
                            copSpawn7.Weapons.Give(WeaponHash.CarbineRifle, 9999, true, true);
                            Peds.Add(copSpawn7);


                        }

                    }
                }


                if (Peds.Count > 0)
                {
                    foreach (Ped Heli in Peds)
                    {
                        if (Heli != null)
                        {
                            if (Kuruma != null)
                            {
                                if (World.GetDistance(Game.Player.Character.Position, Kuruma.Position) < 80)
                                {
                                    // An Alpha of 254 marks a cop that already has its red blip,
                                    // so the blip is added only once per cop.
                                    if (Heli.Alpha != 254)
                                    {

                                        Heli.Alpha = 254;
                                        Heli.AddBlip();
                                        Heli.CurrentBlip.Color = BlipColor.Red;
                                    }
                                }
                                // Within 20 m each cop is put in the HATES_PLAYER relationship
                                // group and told to fight the player. This is re-issued every tick
                                // the player stays that close.
                                if (World.GetDistance(Game.Player.Character.Position, Kuruma.Position) < 20)
                                {

                                    int HateHash = Function.Call<int>(Hash.GET_HASH_KEY, "HATES_PLAYER");

                                    Function.Call(Hash.SET_PED_RELATIONSHIP_GROUP_HASH, Heli, HateHash);

                                    Function.Call(Hash.SET_PED_COMBAT_ATTRIBUTES, Heli, 0, 0);
                                    Function.Call((Hash)0x9F8AA94D6D97DBF4, Heli, 1);
                                    Heli.Task.FightAgainst(Game.Player.Character);
                                    Function.Call(Hash.SET_PED_KEEP_TASK, Heli, 1);

                                }



                            }
                        }
                    }
                }

                if (Kuruma != null)
                {
                    // Whichever vehicle the player drives first becomes the getaway choice. The
                    // other vehicle and its blip are removed, and the choice is saved for
                    // StartRobbery.
                    if (Kuruma.GetPedOnSeat(VehicleSeat.Driver).IsPlayer)
                    {

                        // Clearing SecuringVehicle stops the cop spawn and the vehicle checks on
                        // later ticks. GotVehicle starts the delivery leg.
                        SecuringVehicle = false;
                        if (KurumaBlip != null)
                        {
                            KurumaBlip.Position = Kuruma.Position;
                        }
                        if (InsurgentBlip != null)
                        {
                            InsurgentBlip.Remove();
                        }
                        if (Insurgent != null)
                        {
                            Insurgent.Delete();
                        }
                        DisplayHelpTextThisFrame("~y~ Lester ~w~:Ok good, you have got the Kuruma, bring it back to the factory for safe keeping ");
                        GotVehicle = true;
                        VehicleChoosen = "KURUMA2";
                        Config.SetValue<String>("FLEECA", "VehicleChoosen", VehicleChoosen);
                        Config.Save();

                    }

                }
                if (Insurgent != null)
                {
                    // Mirrors the Kuruma check with the roles swapped: the Kuruma and its blip are
                    // removed, and "INSURGENT2" is saved.
                    if (Insurgent.GetPedOnSeat(VehicleSeat.Driver).IsPlayer)
                    {

                        SecuringVehicle = false;
                        if (InsurgentBlip != null)
                        {
                            InsurgentBlip.Position = Insurgent.Position;
                        }
                        if (KurumaBlip != null)
                        {
                            KurumaBlip.Remove();
                        }
                        if (Kuruma != null)
                        {
                            Kuruma.Delete();
                        }
                        DisplayHelpTextThisFrame("~y~ Lester ~w~ :Ok good, you have got the Insurgent, bring it back to the factory for safe keeping");
                        GotVehicle = true;
                        VehicleChoosen = "INSURGENT2";
                        Config.SetValue<String>("FLEECA", "VehicleChoosen", VehicleChoosen);
                        Config.Save();

                    }
                }



            }
            // The cop checks here still measure distance to the Kuruma, even after the Insurgent
            // was chosen.
            if (GotVehicle)
            {

                if (Peds.Count > 0)
                {
                    foreach (Ped Heli in Peds)
                    {
                        if (Heli != null)
                        {
                            if (Kuruma != null)
                            {

                                // Within 90 m StandStill is issued every tick. Within 20 m the
                                // fight order below is issued after it on the same tick, and it is
                                // that order that remains.
                                if (World.GetDistance(Game.Player.Character.Position, Kuruma.Position) < 90)
                                {
                                    int HateHash = Function.Call<int>(Hash.GET_HASH_KEY, "HATES_PLAYER");
                                    Function.Call(Hash.SET_PED_RELATIONSHIP_GROUP_HASH, Heli, HateHash);
                                    Function.Call(Hash.SET_PED_COMBAT_ATTRIBUTES, Heli, 0, 0);
                                    Function.Call((Hash)0x9F8AA94D6D97DBF4, Heli, 1);
                                    Heli.Task.StandStill(9999);
                                    Function.Call(Hash.SET_PED_KEEP_TASK, Heli, 1);

                                }
                                if (World.GetDistance(Game.Player.Character.Position, Kuruma.Position) < 80)
                                {
                                    if (Heli.Alpha != 254)
                                    {

                                        Heli.Alpha = 254;
                                        Heli.AddBlip();
                                        Heli.CurrentBlip.Color = BlipColor.Red;
                                    }
                                }
                                if (World.GetDistance(Game.Player.Character.Position, Kuruma.Position) < 20)
                                {

                                    int HateHash = Function.Call<int>(Hash.GET_HASH_KEY, "HATES_PLAYER");

                                    Function.Call(Hash.SET_PED_RELATIONSHIP_GROUP_HASH, Heli, HateHash);

                                    Function.Call(Hash.SET_PED_COMBAT_ATTRIBUTES, Heli, 0, 0);
                                    Function.Call((Hash)0x9F8AA94D6D97DBF4, Heli, 1);
                                    Heli.Task.FightAgainst(Game.Player.Character);
                                    Function.Call(Hash.SET_PED_KEEP_TASK, Heli, 1);

                                }
                            }
                        }
                    }
                }



                if (InsurgentBlip != null)
                {
                    InsurgentBlip.Position = Insurgent.Position;
                }
                if (KurumaBlip != null)
                {
                    KurumaBlip.Position = Kuruma.Position;
                }



                if (World.GetDistance(Game.Player.Character.Position, FactoryPos) < 100f)
                {
                    World.DrawMarker(MarkerType.VerticalCylinder, FactoryPos, Vector3.Zero, Vector3.Zero,
                   new Vector3(6f, 6f, 2f), Color.Red);
                }
                if (World.GetDistance(Game.Player.Character.Position, FactoryPos) < 5f)
                {
                    // With any wanted level the drop-off is refused with a prompt, and the block
                    // re-runs every tick until the cops are lost.
                    if (Game.Player.WantedLevel >= 1)
                    {
                        DisplayHelpTextThisFrame("~y~ Lester ~w~ :Lose the cops!");
                    }
                    else
                    {


                        // Cops, both vehicles and both blips are removed before stage 4 is saved.
                        foreach (Ped Heli in Peds)
                        {
                            if (Heli != null)
                            {
                                Heli.Delete();
                            }
                        }
                        if (InsurgentBlip != null)
                        {
                            InsurgentBlip.Remove();
                        }
                        if (Insurgent != null)
                        {
                            Insurgent.Delete();
                        }
                        if (KurumaBlip != null)
                        {
                            KurumaBlip.Remove();
                        }
                        if (Kuruma != null)
                        {
                            Kuruma.Delete();
                        }
                        DisplayHelpTextThisFrame("~y~ Lester ~w~ :Ok good, we can finaly move on the bank  ~y~|| Mission Complete ||~w~");

                        GotVehicle = false;
                        HeistStage = 4;
                        Config.SetValue<int>("FLEECA", "HeistStage", HeistStage);
                        Config.Save();
                    }
                }


            }



            // Stage 2 pickup: a green marker within 20 m, then a prompt and Context within 2 m.
            if (SecuringJammer)
            {

                if (World.GetDistance(Game.Player.Character.Position, FleecaJammerSpawn) < 20f)
                {
                    World.DrawMarker(MarkerType.VerticalCylinder, FleecaJammerSpawn, Vector3.Zero, Vector3.Zero,
                   new Vector3(1f, 1f, 2f), Color.Green);
                }
                if (World.GetDistance(Game.Player.Character.Position, FleecaJammerSpawn) < 2f)
                {
                    DisplayHelpTextThisFrame("Press ~INPUT_CONTEXT~ to pickup the jammer");
                    if (Game.IsControlJustPressed(2, GTA.Control.Context))
                    {
                        // Appearance slot 9 is set to drawable 1 while carrying the jammer.
                        // returningtofactory and the robbery teardowns set it back to 0.
                        Function.Call(Hash.SET_PED_COMPONENT_VARIATION, Game.Player.Character, 9, 1, 0, true);

                        DisplayHelpTextThisFrame("~y~ Lester ~w~ :Ok good, you have got the Jammer, return to the Factory");
                        SecuringJammer = false;
                        // Wanted level 3 is set on pickup, so the drop-off below first requires
                        // losing the cops.
                        Game.Player.WantedLevel = 3;
                        returningtofactory = true;
                        if (Bank != null)
                        {
                            Bank.Remove();
                        }
                    }
                }

            }
            if (returningtofactory)
            {

                if (World.GetDistance(Game.Player.Character.Position, FactoryPos) < 100f)
                {
                    World.DrawMarker(MarkerType.VerticalCylinder, FactoryPos, Vector3.Zero, Vector3.Zero,
                   new Vector3(6f, 6f, 2f), Color.Red);
                }
                if (World.GetDistance(Game.Player.Character.Position, FactoryPos) < 5f)
                {
                    if (Game.Player.WantedLevel >= 1)
                    {
                        DisplayHelpTextThisFrame("~y~ Lester ~w~ :Lose the cops!");
                    }
                    else
                    {
                        // Slot 9 goes back to 0 when the jammer is handed over.
                        Function.Call(Hash.SET_PED_COMPONENT_VARIATION, Game.Player.Character, 9, 0, 0, true);

                        DisplayHelpTextThisFrame("~y~ Lester ~w~ :Ok good, we can get a getaway vehicle now  ~y~|| Mission Complete ||~w~");

                        returningtofactory = false;
                        HeistStage = 3;
                        Config.SetValue<int>("FLEECA", "HeistStage", HeistStage);
                        Config.Save();
                    }
                }


            }
            if (headingbacktofactory)
            {


                if (World.GetDistance(Game.Player.Character.Position, FactoryPos) < 100f)
                {
                    World.DrawMarker(MarkerType.VerticalCylinder, FactoryPos, Vector3.Zero, Vector3.Zero,
                   new Vector3(6f, 6f, 2f), Color.Red);
                }
                // Scouting ends on reaching within 5 m of FactoryPos, with no wanted-level check,
                // and deletes the Lester ped before saving stage 2.
                if (World.GetDistance(Game.Player.Character.Position, FactoryPos) < 5f)
                {
                    if(Lester != null)
                    {

                        Lester.Delete();
                    }

                    DisplayHelpTextThisFrame("~y~ Lester ~w~ :Ok good, we can start planning out the heist  ~y~|| Mission Complete ||~w~");

                    
                    headingbacktofactory = false;
                    HeistStage = 2;
                    Config.SetValue<int>("FLEECA", "HeistStage", HeistStage);
                    Config.Save();
                }
            }

            if (PatrolCar != null)
            {
                // When the patrol car gets within 30 m of the bank, it is sent to
                // PatrolCarDeletePos and the scouting stage moves on. PatrolCarInitiated makes
                // this run once.
                if (World.GetDistance(PatrolCar.Position, FleecaBankMarker) < 30)
                {


                    if (PatrolCarInitiated)
                    {
                        PatrolCar.GetPedOnSeat(VehicleSeat.Driver).Task.DriveTo(PatrolCar, PatrolCarDeletePos, 30f, 80f);
                        PatrolCarInitiated = false;
                        DisplayHelpTextThisFrame("~y~ Lester ~w~ :ok not bad of a responce time, head back to the factory");
                        headingbacktofactory = true;
                        if (Bank != null)
                        {
                            Bank.Remove();
                        }
                    }
                }



                // The patrol car is deleted once it is within 70 m of PatrolCarDeletePos. If it
                // was spawned that close, this happens on its first tick.
                if (World.GetDistance(PatrolCar.Position, PatrolCarDeletePos) < 70)
                {

                    PatrolCar.Delete();


                }
            }
            // Arriving within 5 m of the bank spawns the patrol car once, because triggerPatrol is
            // cleared in the same branch.
            if (World.GetDistance(Game.Player.Character.Position, FleecaBankMarker) < 5)
            {
                if (triggerPatrol)
                {
                    // The car is spawned about 100 m from the player, then moved onto the nearest
                    // street before its driver is given the drive order.
                    PatrolCar = World.CreateVehicle(VehicleHash.Police, Game.Player.Character.Position.Around(100));

                    PatrolCar.CreatePedOnSeat(VehicleSeat.Driver, new Model(-277325206));

                    PatrolCar.PlaceOnNextStreet();

                    // The driver is sent to FleecaBankMarker with a fixed driving-style number.
                    // When the car gets within 30 m, the block above sends it on to
                    // PatrolCarDeletePos.
                    PatrolCar.GetPedOnSeat(VehicleSeat.Driver).Task.DriveTo(PatrolCar, FleecaBankMarker, 30f, 80f, 786468);


                    PatrolCarInitiated = true;
                    PatrolCar.AddBlip();

                    triggerPatrol = false;

                    DisplayHelpTextThisFrame("~y~ Lester ~w~ : Ok looks like it is a small hit, let see what kind of responce we get from the cops");

                }



            }

            // Fallback for a player who has not reached the bank within 6000 ticks of
            // triggerPatrol. Scouting is ended anyway, with the same hand-off to
            // headingbacktofactory. It runs on the tick after EndTimer reaches 6000.
            if (EndTimer >= 6000)
            {
                triggerPatrol = false;

                if (PatrolCar != null)
                {
                    PatrolCar.GetPedOnSeat(VehicleSeat.Driver).Task.DriveTo(PatrolCar, PatrolCarDeletePos, 30f, 80f);
                }
                PatrolCarInitiated = false;
                DisplayHelpTextThisFrame("~y~ Lester ~w~ :ok not bad of a responce time, head back to the factory");
                headingbacktofactory = true;
                if (Bank != null)
                {
                    Bank.Remove();
                }
                EndTimer = 0;
            }
            // EndTimer counts only while triggerPatrol is true. Reaching the bank clears that flag
            // and so stops the fallback from ever firing.
            if (triggerPatrol)
            {

                EndTimer++;
                if (World.GetDistance(Game.Player.Character.Position, FleecaBankMarker) < 100f)
                {
                    World.DrawMarker(MarkerType.VerticalCylinder, FleecaBankMarker, Vector3.Zero, Vector3.Zero,
                   new Vector3(6f, 6f, 2f), Color.Red);
                }

            }

        }

        public void OnKeyDown(Object sender, KeyEventArgs e)
        {


        }
        /// <summary>
        /// Resets the drill and pay state, deletes any earlier crew, vehicles and blips, spawns the
        /// saved getaway vehicle at FactoryPos, places the bank blip, arms placedJammer and spawns
        /// each hired teammate at the tier given by its skill field.
        /// </summary>
        public void StartRobbery()
        {
            // Both drill flags are cleared so Context toggles drilling again in this robbery.
            StartDrill = false;
            DrillDone = false;
            // Appearance slot 9 is set to drawable 6 for the robbery. Payout, death and Dispose
            // set it back to 0.
            Function.Call(Hash.SET_PED_COMPONENT_VARIATION, Game.Player.Character, 9, 6, 0, true);
            CurrentPay = 0;
            // MaxPay stays 0 until the jammer is placed, where OnTick draws the real cap.
            MaxPay = 0;
            // Earlier teammates are deleted first, so starting again does not leave duplicates.
            if (RobberC != null)
            {
                RobberC.Delete();
            }
            if (RobberB != null)
            {
                RobberB.Delete();
            }
            if (RobberA != null)
            {
                RobberA.Delete();
            }
            TriggerUINotify = true;


            if (Insurgent != null)
            {
                Insurgent.Delete();
            }
            if (Kuruma != null)
            {
                Kuruma.Delete();
            }
            if (InsurgentBlip != null)
            {
                InsurgentBlip.Remove();
            }
            if (KurumaBlip != null)
            {
                KurumaBlip.Remove();
            }
            if (Bank != null)
            {
                Bank.Remove();
            }
            // The choice is read back from the file, so a vehicle saved in an earlier session
            // still applies.
            VehicleChoosen = Config.GetValue<String>("FLEECA", "VehicleChoosen", VehicleChoosen);
            if (VehicleChoosen == "KURUMA2")
            {
                
                GTA.UI.Notify("~y~ Lester ~w~ :  OK it is time to move on the bank, get in the Armoured Kuruma, and place the jammer on the vault door");
                // The vehicle is spawned at FactoryPos with heading −90. Its blip starts at the
                // same point and is moved onto the vehicle each tick by OnTick.
                Kuruma = GTA.World.CreateVehicle(VehicleHash.Kuruma2, FactoryPos);
                KurumaBlip = GTA.World.CreateBlip(FactoryPos);
                KurumaBlip.Name = "Kuruma";
                KurumaBlip.Color = BlipColor.Green;
                Kuruma.Heading = -90.00f;
            }

            if (VehicleChoosen == "INSURGENT2")
            {
                GTA.UI.Notify("~y~ Lester ~w~ :  OK it is time to move on the bank, get in the insurgent, and place the jammer on the vault door");

                Insurgent = GTA.World.CreateVehicle(VehicleHash.Insurgent2, FactoryPos);
                InsurgentBlip = GTA.World.CreateBlip(FactoryPos);
                InsurgentBlip.Name = "Insurgent";
                InsurgentBlip.Color = BlipColor.Blue;
                Insurgent.Heading = -90.00f;
            }

            // Uses the FleecaBankMarker set by GetBank in the crew Start handler, so the blip
            // matches the saved location.
            HeistMission = 1;
                Bank = GTA.World.CreateBlip(FleecaBankMarker);
                Bank.Sprite = (BlipSprite)500;
                Bank.Name = "Fleeca Bank #" + Bank_Location;
                Bank.ShowRoute = true;
                // Arms the first robbery phase. OnTick takes over from here.
                placedJammer = true;


            // Tiers for each teammate: 1 has 200 health, 400 armour and AssaultRifle; 2 has
            // 400/400 and CarbineRifle; 3 has 500/600 and SpecialCarbine; 4 has 600/600,
            // CarbineRifleMk2 and no ragdoll; 5 has 600/800 and CombatMG; 6 has 800/1200,
            // CombatMGMk2 and no critical hits; 7 has 1200/1400 with the same gun. RobberB and
            // RobberC repeat this with their own spawn points.
            if (RobberAskill != 0)
            {
    

                // Tiers 1 to 6 share one model, and tier 7 uses another. Exactly one of the two
                // spawn lines runs for each nonzero skill.
                if (RobberAskill != 7)
                    RobberA = World.CreatePed(new Model(-1067576423), new Vector3(712.6678f, -977.357f, 24.0000f), 168f);
                // Tier 7 also sets outfit components 0 to 12. The two REQUEST_ANIM_SET calls load
                // the ballistic movement sets whose names are then passed to the hash-called
                // natives that follow.
                if(RobberAskill == 7)
                {

                     RobberA = World.CreatePed(new Model(1885233650), new Vector3(712.6678f, -977.357f, 24.0000f), 168f);
                    Function.Call(Hash.REQUEST_ANIM_SET, "ANIM_GROUP_MOVE_BALLISTIC");
                    Function.Call(Hash.REQUEST_ANIM_SET, "MOVE_STRAFE_BALLISTIC");
                    Function.Call((Hash)0xD2A71E1A77418A49, "move_ballistic_2h");
                    Function.Call(Hash.SET_PED_COMPONENT_VARIATION, RobberA, 0, 0, 0, 1);
                    Function.Call(Hash.SET_PED_COMPONENT_VARIATION, RobberA, 1, 91, 10, 1);
                    Function.Call(Hash.SET_PED_COMPONENT_VARIATION, RobberA, 2, 0, 0, 1);
                    Function.Call(Hash.SET_PED_COMPONENT_VARIATION, RobberA, 3, 46, 0, 1);
                    Function.Call(Hash.SET_PED_COMPONENT_VARIATION, RobberA, 4, 84, 10, 1);
                    Function.Call(Hash.SET_PED_COMPONENT_VARIATION, RobberA, 5, 0, 0, 1);
                    Function.Call(Hash.SET_PED_COMPONENT_VARIATION, RobberA, 6, 10, 0, 1);
                    Function.Call(Hash.SET_PED_COMPONENT_VARIATION, RobberA, 7, 0, 0, 1);
                    Function.Call(Hash.SET_PED_COMPONENT_VARIATION, RobberA, 8, 97, 10, 1);
                    Function.Call(Hash.SET_PED_COMPONENT_VARIATION, RobberA, 9, 0, 0, 1);
                    Function.Call(Hash.SET_PED_COMPONENT_VARIATION, RobberA, 10, 0, 0, 1);
                    Function.Call(Hash.SET_PED_COMPONENT_VARIATION, RobberA, 11, 186, 10, 1);
                    Function.Call(Hash.SET_PED_COMPONENT_VARIATION, RobberA, 12, 0, 0, 1);
                    Function.Call((Hash)0xD75ACCF5E0FB5367, RobberA, true, -1, 0);
                    Function.Call((Hash)0xAF8A94EDE7712BEF, RobberA, "ANIM_GROUP_MOVE_BALLISTIC", 5.0f);
                    Function.Call((Hash)0x29A28F3F8CF6D854, RobberA, "MOVE_STRAFE_BALLISTIC");
                    Function.Call((Hash)0x1055AC3A667F09D9, RobberA, 0x5534A626);

                }
                if (RobberAskill == 1)
                {
                    RobberA.Health = 200;
                    RobberA.Armor = 400;
                    RobberA.Weapons.Give(WeaponHash.AssaultRifle, 9999, true, true);
                    RobberA.CanSufferCriticalHits = true;
                    RobberA.CanRagdoll = true;
                }
                if (RobberAskill == 2)
                {
                    RobberA.Health = 400;
                    RobberA.Armor = 400;
                    RobberA.Weapons.Give(WeaponHash.CarbineRifle, 9999, true, true);
                    RobberA.CanSufferCriticalHits = true;
                    RobberA.CanRagdoll = true;
                }
                if (RobberAskill == 3)
                {
                    RobberA.Health = 500;
                    RobberA.Armor = 600;
                    RobberA.Weapons.Give(WeaponHash.SpecialCarbine, 9999, true, true);
                    RobberA.CanSufferCriticalHits = true;
                    RobberA.CanRagdoll = true;
                }
                if (RobberAskill == 4)
                {
                    RobberA.Health = 600;
                    RobberA.Armor = 600;
                    RobberA.Weapons.Give(WeaponHash.CarbineRifleMk2, 9999, true, true);
                    RobberA.CanRagdoll = false;
                    RobberA.CanSufferCriticalHits = true;
                }
                if (RobberAskill == 5)
                {
                    RobberA.Health = 600;
                    RobberA.Armor = 800;
                    RobberA.Weapons.Give(WeaponHash.CombatMG, 9999, true, true);
                    RobberA.CanRagdoll = false;
                    RobberA.CanSufferCriticalHits = true;
                }
                if (RobberAskill == 6)
                {
                    RobberA.Health = 800;
                    RobberA.Armor = 1200;
                    RobberA.Weapons.Give(WeaponHash.CombatMGMk2, 9999, true, true);
                    RobberA.CanRagdoll = false;
                    RobberA.CanSufferCriticalHits = false;
                }
                if (RobberAskill == 7)
                {
                    RobberA.Health = 1200;
                    RobberA.Armor = 1400;
                    RobberA.Weapons.Give(WeaponHash.CombatMGMk2, 9999, true, true);
                    RobberA.CanRagdoll = false;
                    RobberA.CanSufferCriticalHits = false;
                }
            }
            if (RobberBskill != 0)
            {
                if (RobberBskill != 7)
                    RobberB = World.CreatePed(new Model(-1067576423), new Vector3(711.889f, -977.887f, 24.0000f), 168f);
                if (RobberBskill == 7)
                {

                    RobberB = World.CreatePed(new Model(1885233650), new Vector3(711.889f, -977.887f, 24.0000f), 168f);
                    Function.Call(Hash.REQUEST_ANIM_SET, "ANIM_GROUP_MOVE_BALLISTIC");
                    Function.Call(Hash.REQUEST_ANIM_SET, "MOVE_STRAFE_BALLISTIC");
                    Function.Call((Hash)0xD2A71E1A77418A49, "move_ballistic_2h");
                    Function.Call(Hash.SET_PED_COMPONENT_VARIATION, RobberB, 0, 0, 0, 1);
                    Function.Call(Hash.SET_PED_COMPONENT_VARIATION, RobberB, 1, 91, 10, 1);
                    Function.Call(Hash.SET_PED_COMPONENT_VARIATION, RobberB, 2, 0, 0, 1);
                    Function.Call(Hash.SET_PED_COMPONENT_VARIATION, RobberB, 3, 46, 0, 1);
                    Function.Call(Hash.SET_PED_COMPONENT_VARIATION, RobberB, 4, 84, 10, 1);
                    Function.Call(Hash.SET_PED_COMPONENT_VARIATION, RobberB, 5, 0, 0, 1);
                    Function.Call(Hash.SET_PED_COMPONENT_VARIATION, RobberB, 6, 10, 0, 1);
                    Function.Call(Hash.SET_PED_COMPONENT_VARIATION, RobberB, 7, 0, 0, 1);
                    Function.Call(Hash.SET_PED_COMPONENT_VARIATION, RobberB, 8, 97, 10, 1);
                    Function.Call(Hash.SET_PED_COMPONENT_VARIATION, RobberB, 9, 0, 0, 1);
                    Function.Call(Hash.SET_PED_COMPONENT_VARIATION, RobberB, 10, 0, 0, 1);
                    Function.Call(Hash.SET_PED_COMPONENT_VARIATION, RobberB, 11, 186, 10, 1);
                    Function.Call(Hash.SET_PED_COMPONENT_VARIATION, RobberB, 12, 0, 0, 1);
                    Function.Call((Hash)0xD75ACCF5E0FB5367, RobberB, true, -1, 0);
                    Function.Call((Hash)0xAF8A94EDE7712BEF, RobberB, "ANIM_GROUP_MOVE_BALLISTIC", 5.0f);
                    Function.Call((Hash)0x29A28F3F8CF6D854, RobberB, "MOVE_STRAFE_BALLISTIC");
                    Function.Call((Hash)0x1055AC3A667F09D9, RobberB, 0x5534A626);

                }
                if(RobberBskill == 1)
                {
                    RobberB.Health = 200;
                    RobberB.Armor = 400;
                    RobberB.Weapons.Give(WeaponHash.AssaultRifle, 9999, true, true);
                    RobberB.CanRagdoll = true;
                    RobberB.CanSufferCriticalHits = true;
                }
                if (RobberBskill == 2)
                {
                    RobberB.Health = 400;
                    RobberB.Armor = 400;
                    RobberB.Weapons.Give(WeaponHash.CarbineRifle, 9999, true, true);
                    RobberB.CanRagdoll = true;
                    RobberB.CanSufferCriticalHits = true;
                }
                if (RobberBskill == 3)
                {
                    RobberB.Health = 500;
                    RobberB.Armor = 600;
                    RobberB.Weapons.Give(WeaponHash.SpecialCarbine, 9999, true, true);
                    RobberB.CanRagdoll = true;
                    RobberB.CanSufferCriticalHits = true;
                }
                if (RobberBskill == 4)
                {
                    RobberB.Health = 600;
                    RobberB.Armor = 600;
                    RobberB.Weapons.Give(WeaponHash.CarbineRifleMk2, 9999, true, true);
                    RobberB.CanRagdoll = false;
                    RobberB.CanSufferCriticalHits = true;
                }
                if (RobberBskill == 5)
                {
                    RobberB.Health = 600;
                    RobberB.Armor = 800;
                    RobberB.Weapons.Give(WeaponHash.CombatMG, 9999, true, true);
                    RobberB.CanRagdoll = false;
                    RobberB.CanSufferCriticalHits = true;
                }
                if (RobberBskill == 6)
                {
                    RobberB.Health = 800;
                    RobberB.Armor = 1200;
                    RobberB.Weapons.Give(WeaponHash.CombatMGMk2, 9999, true, true);
                    RobberB.CanRagdoll = false;
                    RobberB.CanSufferCriticalHits = false;
                }

                if (RobberBskill == 7)
                {
                    RobberB.Health = 1200;
                    RobberB.Armor = 1400;
                    RobberB.Weapons.Give(WeaponHash.CombatMGMk2, 9999, true, true);
                    RobberB.CanRagdoll = false;
                    RobberB.CanSufferCriticalHits = false;
                }
            }

            if (RobberCskill != 0)
            {
                if (RobberCskill != 7)
                    RobberC = World.CreatePed(new Model(-1067576423), new Vector3(709.845f, -977.909f, 24.0000f), 168f);
                if (RobberCskill == 7)
                {

                    RobberC = World.CreatePed(new Model(1885233650), new Vector3(709.845f, -977.909f, 24.0000f), 168f);
                    Function.Call(Hash.REQUEST_ANIM_SET, "ANIM_GROUP_MOVE_BALLISTIC");
                    Function.Call(Hash.REQUEST_ANIM_SET, "MOVE_STRAFE_BALLISTIC");
                    Function.Call((Hash)0xD2A71E1A77418A49, "move_ballistic_2h");
                    Function.Call(Hash.SET_PED_COMPONENT_VARIATION, RobberC, 0, 0, 0, 1);
                    Function.Call(Hash.SET_PED_COMPONENT_VARIATION, RobberC, 1, 91, 10, 1);
                    Function.Call(Hash.SET_PED_COMPONENT_VARIATION, RobberC, 2, 0, 0, 1);
                    Function.Call(Hash.SET_PED_COMPONENT_VARIATION, RobberC, 3, 46, 0, 1);
                    Function.Call(Hash.SET_PED_COMPONENT_VARIATION, RobberC, 4, 84, 10, 1);
                    Function.Call(Hash.SET_PED_COMPONENT_VARIATION, RobberC, 5, 0, 0, 1);
                    Function.Call(Hash.SET_PED_COMPONENT_VARIATION, RobberC, 6, 10, 0, 1);
                    Function.Call(Hash.SET_PED_COMPONENT_VARIATION, RobberC, 7, 0, 0, 1);
                    Function.Call(Hash.SET_PED_COMPONENT_VARIATION, RobberC, 8, 97, 10, 1);
                    Function.Call(Hash.SET_PED_COMPONENT_VARIATION, RobberC, 9, 0, 0, 1);
                    Function.Call(Hash.SET_PED_COMPONENT_VARIATION, RobberC, 10, 0, 0, 1);
                    Function.Call(Hash.SET_PED_COMPONENT_VARIATION, RobberC, 11, 186, 10, 1);
                    Function.Call(Hash.SET_PED_COMPONENT_VARIATION, RobberC, 12, 0, 0, 1);
                    Function.Call((Hash)0xD75ACCF5E0FB5367, RobberC, true, -1, 0);
                    Function.Call((Hash)0xAF8A94EDE7712BEF, RobberC, "ANIM_GROUP_MOVE_BALLISTIC", 5.0f);
                    Function.Call((Hash)0x29A28F3F8CF6D854, RobberC, "MOVE_STRAFE_BALLISTIC");
                    Function.Call((Hash)0x1055AC3A667F09D9, RobberC, 0x5534A626);

                }
                if(RobberCskill == 1)
                {
                    RobberC.Health = 200;
                    RobberC.Armor = 400;
                    RobberC.Weapons.Give(WeaponHash.AssaultRifle, 9999, true, true);
                    RobberC.CanRagdoll = true;
                    RobberC.CanSufferCriticalHits = true;
                }
                if (RobberCskill == 2)
                {
                    RobberC.Health = 400;
                    RobberC.Armor = 400;
                    RobberC.Weapons.Give(WeaponHash.CarbineRifle, 9999, true, true);
                    RobberC.CanRagdoll = true;
                    RobberC.CanSufferCriticalHits = true;
                }
                if (RobberCskill == 3)
                {
                    RobberC.Health = 500;
                    RobberC.Armor = 600;
                    RobberC.Weapons.Give(WeaponHash.SpecialCarbine, 9999, true, true);
                    RobberC.CanRagdoll = true;
                    RobberC.CanSufferCriticalHits = true;
                }
                if (RobberCskill == 4)
                {
                    RobberC.Health = 600;
                    RobberC.Armor = 600;
                    RobberC.Weapons.Give(WeaponHash.CarbineRifleMk2, 9999, true, true);
                    RobberC.CanRagdoll = false;
                    RobberC.CanSufferCriticalHits = true;
                }
                if (RobberCskill == 5)
                {
                    RobberC.Health = 600;
                    RobberC.Armor = 800;
                    RobberC.Weapons.Give(WeaponHash.CombatMG, 9999, true, true);
                    RobberC.CanRagdoll = false;
                    // For RobberC, tier 5 also turns critical hits off.
                    RobberC.CanSufferCriticalHits = false;
                }
                if (RobberCskill == 6)
                {
                    RobberC.Health = 800;
                    RobberC.Armor = 1200;
                    RobberC.Weapons.Give(WeaponHash.CombatMGMk2, 9999, true, true);
                    RobberC.CanRagdoll = false;
                    RobberC.CanSufferCriticalHits = false;
                }
                if (RobberCskill == 7)
                {
                    RobberC.Health = 1200;
                    RobberC.Armor = 1400;
                    RobberC.Weapons.Give(WeaponHash.CombatMGMk2, 9999, true, true);
                    RobberC.CanRagdoll = false;
                    RobberC.CanSufferCriticalHits = false;
                }
            }
            // Every spawned teammate joins the player's group and gets full combat ability and a
            // blue "Heist Partner" blip. OnTick repeats the group join whenever the teammate is
            // within 50 m.
            if (RobberA != null)
            {
                Function.Call(Hash.SET_PED_AS_GROUP_MEMBER, RobberA, GTA.Game.Player.Character.CurrentPedGroup);
                Function.Call(Hash.SET_PED_COMBAT_ABILITY, RobberA, 100);
                RobberA.AddBlip();
                RobberA.CurrentBlip.Sprite = (BlipSprite)270;
                RobberA.CurrentBlip.Color = BlipColor.Blue;
                RobberA.CurrentBlip.Name = "Heist Partner";
                // CanWrithe is set to false for each teammate.
                RobberA.CanWrithe = false;
            }
            if (RobberB != null)
            {
                Function.Call(Hash.SET_PED_AS_GROUP_MEMBER, RobberB, GTA.Game.Player.Character.CurrentPedGroup);
                Function.Call(Hash.SET_PED_COMBAT_ABILITY, RobberB, 100);
                RobberB.AddBlip();
                RobberB.CurrentBlip.Sprite = (BlipSprite)270;
                RobberB.CurrentBlip.Color = BlipColor.Blue;
                RobberB.CurrentBlip.Name = "Heist Partner";
                RobberB.CanWrithe = false;
            }
            if (RobberC != null)
            {
                Function.Call(Hash.SET_PED_AS_GROUP_MEMBER, RobberC, GTA.Game.Player.Character.CurrentPedGroup);
                Function.Call(Hash.SET_PED_COMBAT_ABILITY, RobberC, 100);
                RobberC.AddBlip();
                RobberC.CurrentBlip.Sprite = (BlipSprite)270;
                RobberC.CurrentBlip.Color = BlipColor.Blue;
                RobberC.CurrentBlip.Name = "Heist Partner";
                RobberC.CanWrithe = false;
            }




            // Presets Waittime from the same table OnTick uses. Placing the jammer assigns it
            // again before the countdown starts.
            if (Hackerskill == 0) Waittime = 225;
            if (Hackerskill == 1) Waittime = 200;
            if (Hackerskill == 2) Waittime = 180;
            if (Hackerskill == 3) Waittime = 150;
            if (Hackerskill == 4) Waittime = 130;
            if (Hackerskill == 5) Waittime = 90;
            TriggerUINotify = true;

        }
        /// <summary>
        /// With disposing true, every sound, effect, prop, ped, vehicle and blip this class created is
        /// removed, and appearance slot 9 is reset, so nothing it spawned stays in the world after
        /// the script ends.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            // The alarm is stopped only if still playing, and always released. The drill session's
            // sounds and effect are torn down the same way as the stop path in OnTick.
            if (disposing)
            {
                if(!Function.Call<bool>(Hash.HAS_SOUND_FINISHED, Alarm_Sound))
                {
                    Function.Call(Hash.STOP_SOUND, Alarm_Sound);
                }
                Function.Call(Hash.RELEASE_SOUND_ID, Alarm_Sound);
                if (Lester != null)
                {
                    Lester.Delete();
                }
                // The meters are zeroed only if a drill session was running.
                if (IsDrilling)
                {

                    DrillScreenStart();
                }
                Function.Call(Hash.STOP_SOUND, FailSound);
                Function.Call(Hash.STOP_SOUND, Sound);
                Function.Call(Hash.RELEASE_SOUND_ID, Sound);
                Function.Call(Hash.RELEASE_SOUND_ID, FailSound);
                if (Function.Call<bool>((Hash)0x74AFEF0D2E1E409B, DrillFX))
                {
                    Function.Call(Hash.REMOVE_PARTICLE_FX, DrillFX, 0);
                }

                if (Drill != null)
                {
                    Drill.Delete();
                }
                // Resets the appearance slot 9 that the jammer and robbery change.
                Function.Call(Hash.SET_PED_COMPONENT_VARIATION, Game.Player.Character, 9, 0, 0, true);
                if (PatrolCar != null)
                {
                    PatrolCar.Delete();
                }
                // Every cop ever added to Peds is deleted, including ones already deleted earlier.
                foreach (Ped Heli in Peds)
                {
                    if (Heli != null)
                    {
                        Heli.Delete();
                    }
                }
                if (RobberC != null)
                {
                    RobberC.Delete();
                }
                if (RobberB != null)
                {
                    RobberB.Delete();
                }
                if (RobberA != null)
                {
                    RobberA.Delete();
                }
                if (Bank != null)
                {
                    Bank.Remove();
                }
                if (Insurgent != null)
                {
                    Insurgent.Delete();
                }
                if (Kuruma != null)
                {
                    Kuruma.Delete();
                }
                if (InsurgentBlip != null)
                {
                    InsurgentBlip.Remove();
                }
                if (KurumaBlip != null)
                {
                    KurumaBlip.Remove();
                }

            }
        }

        /// <summary>
        /// Called from the trigger point in OnTick, right after the ini is reloaded, so SetupHeist
        /// sees the saved HeistStage.
        /// </summary>
        public void START()
        {



            this.SetupHeist();



        }
        /// <summary>
        /// Sets up the single leg for the saved HeistStage and returns. Stages 1 to 3 each create
        /// their own blips or peds and set their OnTick flag; only stage 4 shows the crew menu.
        /// </summary>
        public void SetupHeist()
            {
            

            // Stage 1 shows only the location menu and spawns the Lester ped. Scouting begins from
            // that menu's Start item.
            if (HeistStage == 1)
            {
                
                mainMenu2.Visible = true;

                if (Lester != null)
                {
                    Lester.Delete();
                }
                // Any earlier Lester ped is deleted first, so repeated calls leave just one,
                // spawned at LesterSpawn.
                Lester = World.CreatePed(new Model(1302784073), this.LesterSpawn);
                Function.Call(Hash.SET_PED_AS_GROUP_MEMBER, Lester, Game.Player.Character.CurrentPedGroup);
                Function.Call(Hash.SET_PED_COMBAT_ABILITY, Lester, 100);


            }
            // Stage 2 reuses the Bank blip for the jammer's location.
            if (HeistStage == 2)
                {
                if(Bank != null)
                {
                    Bank.Remove();
                }
                UI.Notify("~y~ Lester ~w~ :  ok we will need a jammer for the heist, luckely there is one at the police station nearby, it should be located in the ~g~Managers~w~ office ");
                HeistMission = 1;
                Bank = GTA.World.CreateBlip(FleecaJammerSpawn);
                Bank.Sprite = BlipSprite.PoliceStation;
                Bank.Name = "Jammer";
                Bank.ShowRoute = true;
                SecuringJammer = true;
                TriggerUINotify = true;
            }
            // Both vehicles are removed and spawned again, so every stage 3 call starts from fresh
            // vehicles and blips.
            if (HeistStage == 3)
            {
                if (Insurgent != null)
                {
                    Insurgent.Delete();
                }
                if (Kuruma != null)
                {
                    Kuruma.Delete();
                }
                if (InsurgentBlip != null)
                {
                    InsurgentBlip.Remove();
                }
                if (KurumaBlip != null)
                {
                    KurumaBlip.Remove();
                }
                UI.Notify("~y~ Lester ~w~ :  Ok we will either need to source a ~g~Kuruma~w~ or a ~b~Insurgent~w~ ");
                HeistMission = 1;
                // The Kuruma is given heading −111, and the Insurgent keeps the default heading.
                Kuruma = GTA.World.CreateVehicle(VehicleHash.Kuruma2, FleecaKurumaSpawn, -111.00f);
                Insurgent = GTA.World.CreateVehicle(VehicleHash.Insurgent2, FleecaInsurgentSpawn);
                KurumaBlip = GTA.World.CreateBlip(FleecaKurumaSpawn);
                KurumaBlip.Name = "Kuruma";
                KurumaBlip.Color = BlipColor.Green;
                InsurgentBlip = GTA.World.CreateBlip(FleecaInsurgentSpawn);
                InsurgentBlip.Name = "Insurgent";
                InsurgentBlip.Color = BlipColor.Blue;
                SecuringVehicle = true;
                TriggerUINotify = true;
                InsurgentBlip.ShowRoute = true;
                KurumaBlip.ShowRoute = true;
                // Clearing CreateEnemy lets OnTick spawn the cop group again for this run.
                CreateEnemy = false;
            }
            // Only stage 4 reaches the crew menu, which each call shows.
            if (HeistStage != 4)
                {
                    return;
                }
                this.mainMenu.Visible = true;
            }
    }
}
