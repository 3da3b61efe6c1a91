/*
 * Runs a multi-stage bank heist as a script: a saved stage number (1 to 4, read from and written
 * to scripts//Payday.ini) picks which setup mission START arms, and OnTick drives the missions
 * through boolean phase flags it checks on every tick. Stage 1 scouts the bank and watches three
 * patrol cars arrive, stage 2 fetches a jammer, stage 3 takes a Kuruma or an Insurgent, and stage
 * 4 opens a NativeUI crew menu whose Start item prices the crew and calls StartRobbery. The
 * robbery then moves through placedJammer, DefendingCops, VaultOpen, escapingcops and
 * HeadingtoFactory, each set as the one before it ends, and finishes by paying the player and
 * writing stage 1 back. Peds, vehicles and blips spawned along the way are kept in fields and
 * lists, so the completion path, the death path, StartRobbery and Dispose can delete them.
 */
using System;
using GTA;
using GTA.Math;
using GTA.Native;
using System.Drawing;
using System.Collections.Generic;
using System.Windows.Forms;
using NativeUI;



namespace ThePayday
{
    /// <summary>
    /// All heist progress lives in the instance fields declared further down. A newly constructed
    /// script object starts from the field defaults plus the two values LoadIniFile reads, so only
    /// HeistStage and VehicleChoosen carry over between sessions.
    /// </summary>
    class Pacific_Standard : Script
    {
        /// <summary>
        /// Hooks up the tick and key handlers, then builds the menu tree before SetupHeists runs.
        /// The order matters because SetupHeists hangs the crew submenu under Heists, which must
        /// already exist. LoadIniFile also runs here, so Config and the saved stage are loaded
        /// before any tick writes progress back.
        /// </summary>
        public Pacific_Standard()
        {
            Tick += OnTick;
            KeyDown += OnKeyDown;
            Interval = 1; /*Script will call tick multiple times*/
            modMenuPool = new MenuPool(); /*Creating a new Menu Pool for NativeUI*/
            mainMenu = new UIMenu("The Payday Heists", "Select an Option"); /*Create the main Menu*/
            modMenuPool.Add(mainMenu); /*Place it in the Pool*/
            // Heists is kept in a field because SetupHeists adds the crew menu beneath it.
            // mainMenu is kept because stage 4 in SetupHeist makes it visible to start the
            // robbery.
            Heists = modMenuPool.AddSubMenu(mainMenu, "Start Heist"); /*Sets up the Heists Menu*/

            // OnTick reloads the same file right before each START, so HeistStage and
            // VehicleChoosen are read from disk again every time a mission is armed, not only at
            // construction.
            LoadIniFile("scripts//Payday.ini");
            SetupHeists();/*Sets up the start menu*/
        }
        /// <summary>
        /// Builds the crew menu: one hacker skill list, three team-mate slots that each have an
        /// on/off list and a skill list, separator rows, a running cost line and a Start item. Both
        /// event handlers capture these local items through closures. They write the cost fields
        /// and the robber skill fields, and Start hands off to StartRobbery.
        /// </summary>
        private void SetupHeists() // Crew Setup Menu
        {
            // Crew Setup Menu
            UIMenu CrewSetup = modMenuPool.AddSubMenu(Heists, "Crew Setup");
            // Index 0 is the empty slot and index 1 the filled one. Every cost and skill check
            // below compares the list index, not the displayed text.
            List<dynamic> AiItems = new List<dynamic>() { "No AI", "AI"};/*Ai Yes or no*/
            // Seven entries, indices 0 to 6. The same list feeds the hacker and all three team
            // mates. Index 6 therefore reaches the hacker as 6, which is later clamped to 5, and
            // reaches a robber as stored skill 7.
            List<dynamic> SkillLevel = new List<dynamic>() { "Poor", "Average","Moderate","Semi-Pro","Pro","Unbeatable", "Juggernaut" };/*Skill Level*/
            // Its index sets HackerCost while the menu is in use and Hackerskill on Start, and
            // Hackerskill then picks how long the vault countdown runs. The default index 0
            // matches the 90000 that HackerCost starts at.
            UIMenuListItem Hackerspeed = new UIMenuListItem("Hacker Lvl : ", SkillLevel, 0);/*Changes the safe cracking time*/
            CrewSetup.AddItem(Hackerspeed);
            // Separator rows are plain items. OnItemSelect only reacts to StartSetup, so selecting
            // a separator does nothing.
            UIMenuItem GAP1 = new UIMenuItem("-----------------------------------------------------------");
            CrewSetup.AddItem(GAP1);
            UIMenuListItem Rob1yn = new UIMenuListItem("Team Mate 1  : ", AiItems, 0);/*Yes or no*/
            CrewSetup.AddItem(Rob1yn);
            UIMenuListItem Rob1skill = new UIMenuListItem("Team Mate 1  Skill : ", SkillLevel, 0);
            CrewSetup.AddItem(Rob1skill);
            UIMenuItem GAP2 = new UIMenuItem("-----------------------------------------------------------");
            CrewSetup.AddItem(GAP2);
            UIMenuListItem Rob2yn = new UIMenuListItem("Team Mate 2  : ", AiItems, 0);/*Yes or no*/
            CrewSetup.AddItem(Rob2yn);
            UIMenuListItem Rob2skill = new UIMenuListItem("Team Mate 2  Skill : ", SkillLevel, 0);
            CrewSetup.AddItem(Rob2skill);
            UIMenuItem GAP3 = new UIMenuItem("-----------------------------------------------------------");
            CrewSetup.AddItem(GAP3);
            UIMenuListItem Rob3yn = new UIMenuListItem("Team Mate 3  : ", AiItems, 0);/*Yes or no*/
            CrewSetup.AddItem(Rob3yn);
            UIMenuListItem Rob3skill = new UIMenuListItem("Team Mate 3  Skill : ", SkillLevel, 0);
            CrewSetup.AddItem(Rob3skill);
            UIMenuItem GAP4 = new UIMenuItem("-----------------------------------------------------------");
            CrewSetup.AddItem(GAP4);
            // The label is built once, from the cost fields as they stand when the menu is
            // created: 90000 from the HackerCost default plus zero for each team slot. The
            // handlers below replace its Text whenever a price changes.
            UIMenuItem CrewCut = new UIMenuItem("CrewCut : $" + (HackerCost + TeamAI1Cost + TeamAI2Cost + TeamAI3Cost + TeamAI4Cost).ToString("N"));
            CrewSetup.AddItem(CrewCut);
            UIMenuItem StartSetup = new UIMenuItem("Start");
            CrewSetup.AddItem(StartSetup);
            // Runs when a list item's value changes. Each branch reprices only the slot whose list
            // changed, then rebuilds TotalCost and the CrewCut label from all cost fields. A team
            // mate costs 135000 + 135000 * i * i / 10 in integer arithmetic. For example, skill
            // index 3 gives 135000 * 9 = 1215000, divided by 10 is 121500, so the total is 256500;
            // index 6 gives 135000 + 486000 = 621000.
            CrewSetup.OnListChange += (sender, item, index) =>
            {
                if (item == Rob3skill || item == Rob3yn)
                {
                    if (Rob3yn.Index == 1)
                    {
                        if (Rob3skill.Index != 0)
                        {
                            // With index 0 the formula also gives exactly 135000, so the separate
                            // branch below returns the same price. The product stays small enough
                            // for int: the largest is 135000 * 36 = 4860000.
                            TeamAI3Cost = 135000 + 135000 * Rob3skill.Index * Rob3skill.Index / 10;
                        }
                        else if (Rob3skill.Index == 0)
                        {
                            TeamAI3Cost = 135000;
                        }
                    }
                    else
                    {
                        // Switching a slot back to No AI is the only place in this code where a
                        // team mate's cost returns to 0.
                        TeamAI3Cost = 0;
                    }
                    TotalCost = (HackerCost + TeamAI1Cost + TeamAI2Cost + TeamAI3Cost + TeamAI4Cost);
                    CrewCut.Text = "CrewCut : $" + (HackerCost + TeamAI1Cost + TeamAI2Cost + TeamAI3Cost + TeamAI4Cost).ToString("N");
                }
                if (item == Rob2skill || item == Rob2yn)
                {
                    if (Rob2yn.Index == 1)
                    {
                        if (Rob2skill.Index != 0)
                        {
                            TeamAI2Cost = 135000 + 135000 * Rob2skill.Index * Rob2skill.Index / 10;
                        }
                        else if (Rob2skill.Index == 0)
                        {
                            TeamAI2Cost = 135000;
                        }
                    }
                    else
                    {
                        TeamAI2Cost = 0;
                    }
                    TotalCost = (HackerCost + TeamAI1Cost + TeamAI2Cost + TeamAI3Cost + TeamAI4Cost);
                    CrewCut.Text = "CrewCut : $" + (HackerCost + TeamAI1Cost + TeamAI2Cost + TeamAI3Cost + TeamAI4Cost).ToString("N");
                }
                if (item == Rob1skill || item == Rob1yn)
                {
                    if (Rob1yn.Index == 1)
                    {
                        if (Rob1skill.Index != 0)
                        {
                            TeamAI1Cost = 135000 + 135000 * Rob1skill.Index * Rob1skill.Index / 10;
                        }
                        else if (Rob1skill.Index == 0)
                        {
                            TeamAI1Cost = 135000;
                        }
                    }
                    else
                    {
                        TeamAI1Cost = 0;
                    }
                    TotalCost = (HackerCost + TeamAI1Cost + TeamAI2Cost + TeamAI3Cost + TeamAI4Cost);
                    CrewCut.Text = "CrewCut : $" + (HackerCost + TeamAI1Cost + TeamAI2Cost + TeamAI3Cost + TeamAI4Cost).ToString("N");
                }
                // The hacker costs 90000 + 90000 * i * i / 10. Index 2 gives 90000 * 4 / 10 =
                // 36000, so 126000 in total; index 6 gives 90000 + 324000 = 414000. The hacker has
                // no off setting, so some hacker price is always part of the total.
                if (item == Hackerspeed)
                {
                    if (Hackerspeed.Index != 0)
                    {
                        HackerCost = 90000 + 90000 * Hackerspeed.Index * Hackerspeed.Index / 10;
                    }
                    else if (Hackerspeed.Index == 0)
                    {
                        HackerCost = 90000;
                    }
                    TotalCost = (HackerCost + TeamAI1Cost + TeamAI2Cost + TeamAI3Cost + TeamAI4Cost);
                    CrewCut.Text = "CrewCut : $" + (HackerCost + TeamAI1Cost + TeamAI2Cost + TeamAI3Cost + TeamAI4Cost).ToString("N");
                }
            };
            // Start reprices every filled slot and the hacker from the current list positions,
            // because OnListChange only ran for the items the player actually changed. A player
            // who never touches a list still gets a correct total here.
            CrewSetup.OnItemSelect += (sender, item, index) =>
            {
                if (item == StartSetup)
                {
                    if (Rob3yn.Index == 1)
                    {
                        if (Rob3yn.Index == 1)
                        {
                            if (Rob3skill.Index != 0)
                            {
                                TeamAI3Cost = 135000 + 135000 * Rob3skill.Index * Rob3skill.Index / 10;
                            }
                            else if (Rob3skill.Index == 0)
                            {
                                TeamAI3Cost = 135000;
                            }
                        }
                    }
                    if (Rob2yn.Index == 1)
                    {
                        if (Rob2yn.Index == 1)
                        {
                            if (Rob2skill.Index != 0)
                            {
                                TeamAI2Cost = 135000 + 135000 * Rob2skill.Index * Rob2skill.Index / 10;
                            }
                            else if (Rob2skill.Index == 0)
                            {
                                TeamAI2Cost = 135000;
                            }
                        }
                    }
                    if (Rob1yn.Index == 1)
                    {
                        if (Rob1yn.Index == 1)
                        {
                            if (Rob1skill.Index != 0)
                            {
                                TeamAI1Cost = 135000 + 135000 * Rob1skill.Index * Rob1skill.Index / 10;
                            }
                            else if (Rob1skill.Index == 0)
                            {
                                TeamAI1Cost = 135000;
                            }
                        }
                    }
                    if (Hackerspeed.Index != 0)
                    {
                        HackerCost = 90000 + 90000 * Hackerspeed.Index * Hackerspeed.Index/10;
                    }
                    else if (Hackerspeed.Index == 0)
                    {
                        HackerCost = 90000;
                    }
                    // TotalCost is what the completion path later subtracts from the cash grabbed.
                    // It is also what that path reports as the crew cut.
                    TotalCost = (HackerCost + TeamAI1Cost + TeamAI2Cost + TeamAI3Cost + TeamAI4Cost);
                    CrewCut.Text = "CrewCut : $" + (HackerCost + TeamAI1Cost + TeamAI2Cost + TeamAI3Cost + TeamAI4Cost).ToString("N");
                    // Stored skill is the list index plus one, so 0 always means the slot is empty
                    // and 1..7 map Poor..Juggernaut. StartRobbery relies on this offset to decide
                    // whether to spawn a robber and which loadout to give.
                    if (Rob1yn.Index != 0)
                    {
                        // For example, a filled slot left on Moderate (list index 2) is stored as
                        // skill 3. StartRobbery then gives that robber 500 health, 600 armour and
                        // a special carbine.
                        RobberAskill = Rob1skill.Index+1;
                    }
                    else if (Rob1yn.Index == 0)
                    {
                        RobberAskill = 0;
                    }
                    if (Rob2yn.Index != 0)
                    {
                        RobberBskill = Rob2skill.Index + 1;
                    }
                    else if (Rob2yn.Index == 0)
                    {
                        RobberBskill = 0;
                    }
                    if (Rob3yn.Index != 0)
                    {
                        RobberCskill = Rob3skill.Index + 1;
                    }
                    else if(Rob3yn.Index == 0)
                    {
                        RobberCskill = 0;
                    }
                    // Hackerskill ends up between 0 and 5 because the Juggernaut hacker (index 6)
                    // is clamped to 5, the same level as Unbeatable. Both Waittime tables only
                    // cover 0 to 5.
                    if (Hackerspeed.Index != 6)
                        Hackerskill = Hackerspeed.Index;
                    if (Hackerspeed.Index == 6)
                        Hackerskill = 5;
                    // StartRobbery both clears the bank and spawns the new crew, so the skills above
                    // must be set before this call.
                    StartRobbery();
                }
            };
            //End of Crew Setup Menu
        }
        /// <summary>
        /// Shows text in the help box through the native three-step text command: begin with the
        /// STRING format, add the text as a substring, then end and display. OnTick calls this on
        /// every tick a condition holds, so a prompt stays up as long as its condition does.
        /// </summary>
        private void DisplayHelpTextThisFrame(string text)
        {
            Function.Call(Hash.BEGIN_TEXT_COMMAND_DISPLAY_HELP, "STRING");
            Function.Call(Hash.ADD_TEXT_COMPONENT_SUBSTRING_PLAYER_NAME, text);
            Function.Call(Hash.END_TEXT_COMMAND_DISPLAY_HELP, 0, 0, 1, -1);
        }
       /********************************************/
        /*                                          */
        /*    Below this is Script Handling         */
        /*                                          */
        /********************************************/
        private ScriptSettings Config;
        public int HeistMission = 3;
        /// <summary>
        /// Saved mission stage: 1 scouting, 2 jammer, 3 getaway vehicle, 4 crew menu and robbery.
        /// LoadIniFile reads it, SetupHeist switches on it, and each finished stage writes the next
        /// value back to the ini. It stays 0 when the ini has no value, and SetupHeist has no
        /// branch for 0.
        /// </summary>
        public int HeistStage;
        public bool HasntFailed = false;
        public bool missionCompleteYet = false;
        /// <summary>
        /// Return point for the stages. Stages 1 to 3 end within 5 units of it, the robbery ends
        /// within 4, Lester spawns beside it, and StartRobbery spawns the chosen getaway vehicle on
        /// it.
        /// </summary>
        public Vector3 FactoryPos = new Vector3(718.0f, -981.0f, 22.0f);
        /// <summary>
        /// Centre of the bank. The stage 1 and robbery blips point here, the patrol cars drive
        /// here, and the player's distance to it controls the door blips and pins the wanted level
        /// at 4 during the escape.
        /// </summary>
        public Vector3 BankMarker = new Vector3(217.19f, 207.67f, 104.50f);
        /// <summary>
        /// Stage 2 pickup point. Coming within 2 units of it counts as taking the jammer.
        /// </summary>
        public Vector3 JammerSpawn = new Vector3(455.0f, -987.0f, 25.0f);
        /// <summary>
        /// Where the jammer is placed at the vault. It is also the centre of each vault door prop
        /// search (3 units) and of the props unfrozen when the countdown ends (10 units).
        /// </summary>
        public Vector3 JammerPos = new Vector3(254.3401f, 225.6263f, 100.5f);
        public Vector3 InsurgentSpawn = new Vector3(-1731.9f, 2838f, 33f);
        public Vector3 KurumaSpawn = new Vector3(-13.62394f, -1067.724f, 38f);
        public Vector3 FleecaVaultDoor = new Vector3();
        /// <summary>
        /// Patrol cars leaving after stage 1 head for a random point within 500 units of this spot,
        /// and are deleted once they are within 70 units of it.
        /// </summary>
        public Vector3 PatrolCarDeletePos = new Vector3(515.3660f, 83.88f, 95.000000f);
        /*Vehicles and peds and blips*/
        public Blip Bank;
        public Blip InsurgentBlip;
        public Vehicle Insurgent;
        public Blip KurumaBlip;/*setup*/
        public Vehicle Kuruma;
        public Vehicle Riot1;
        public Vehicle Riot2;
        public Vehicle Riot3;
        public Vehicle Riot4;
        public int VaultDoorTimer;
        /// <summary>
        /// Armed by stage 1. The next time the player is within 5 units of BankMarker, OnTick
        /// spawns the three patrol cars and clears this flag.
        /// </summary>
        public bool triggerPatrol= false;
        public Vehicle PatrolCar;
        public Vehicle PatrolCar1;
        public Vehicle PatrolCar2;
        public Ped TargetPed;
        public bool PatrolCarInitiated = false;
        /// <summary>
        /// Stage 1 return leg. It is set once all three patrol cars have reached the bank, and
        /// cleared at the factory.
        /// </summary>
        public bool headingbacktofactory = false;
        /// <summary>
        /// Stage 2 outbound leg. It stays set until the player reaches JammerSpawn.
        /// </summary>
        public bool SecuringJammer = false;
        /// <summary>
        /// Stage 2 return leg. It needs the wanted level at 0 at the factory before stage 3 is
        /// saved.
        /// </summary>
        public bool returningtofactory = false;
        /// <summary>
        /// Stage 3 is active until the player sits in the driver seat of either candidate vehicle.
        /// </summary>
        public bool SecuringVehicle = false;
        /// <summary>
        /// Stage 3 return leg. It is cleared when the vehicle is delivered to the factory with no
        /// wanted level.
        /// </summary>
        public bool GotVehicle = false;
        public bool placedJammer = false;
        /// <summary>
        /// Either "KURUMA2" or "INSURGENT2" once a getaway vehicle is taken. StartRobbery spawns
        /// nothing at the factory for any other value.
        /// </summary>
        public string VehicleChoosen;
        public bool WaitingForVaultdoortoOpen = false;
        /// <summary>
        /// Vault countdown, counted in steps. The defending phase lowers it by one every 30 ticks
        /// and opens the vault at 0. It is set from Hackerskill, and a higher skill gives fewer
        /// steps.
        /// </summary>
        public int Waittime;
        public bool VaultOpen = false;
        /// <summary>
        /// Second robbery phase. It runs from the moment the jammer is placed until Waittime
        /// reaches 0.
        /// </summary>
        public bool DefendingCops = false;
        private MenuPool modMenuPool; /*Creating a new Menu Pool for NativeUI*/
        private UIMenu mainMenu; /*Create the main Menu*/
        private UIMenu Heists;
        /// <summary>
        /// A and B are the main entrance doors, which the player locks by hand and the police can
        /// blow open. C and D are the inner security gates, which are held shut while their flags
        /// say locked.
        /// </summary>
        public Vector3 DoorApos = new Vector3(233.12f, 215.95f, 105.00f);
        public Vector3 DoorBPos = new Vector3(259.755f, 204.6733f, 105.00f);
        public Vector3 DoorCPos = new Vector3(257.0270f, 220.4003f, 105.00f);
        public Vector3 DoorDPos = new Vector3(261.9300f, 221.7900f, 105.00f); 
        /// <summary>
        /// Tick counter for the vault countdown. It wraps at 30 and lowers Waittime by one on each
        /// wrap.
        /// </summary>
        public int timer;
        /// <summary>
        /// Set the first time the player stands at the cash point. From then until the wanted level
        /// falls to 0, the area around the bank keeps forcing wanted level 4.
        /// </summary>
        public bool escapingcops;
        /// <summary>
        /// Final robbery phase. Its block pays out and cleans up once the player reaches the
        /// factory with no wanted level.
        /// </summary>
        public bool HeadingtoFactory = false;
        public bool TriggerUINotify= false; 
        public Ped RobberA ;
        public int RobberAskill;
        public Ped RobberB ;
        public int RobberBskill;
        public Ped RobberC;
        public int RobberCskill;
        /// <summary>
        /// Starts at 90000, the price of hacker index 0, so the cost line is already right before
        /// the hacker list is touched.
        /// </summary>
        public float HackerCost= 90000;
        /// <summary>
        /// Hacker level from 0 to 5, set on Start. It selects Waittime in StartRobbery and again
        /// when the jammer is placed.
        /// </summary>
        public int Hackerskill;
        /// <summary>
        /// Sum of the hacker and team-mate costs as the crew menu last computed it. It is deducted
        /// from the haul at completion and shown as the crew cut.
        /// </summary>
        public float TotalCost;
        /// <summary>
        /// The main door flags start false on each robbery. They turn true when the player presses
        /// Context at a door, false again if the police breach that door, and the escape phase lets
        /// the player clear them.
        /// </summary>
        public bool DoorALocked = false;
        public bool DoorBLocked = false;
        public bool FoundKeyCard = false;
        /// <summary>
        /// StartRobbery and the first approach to the bank set both gate flags true. D is cleared
        /// when the player holds up the manager.
        /// </summary>
        public bool DoorCLocked = false;
        public bool DoorDLocked = false;
        /// <summary>
        /// Per-slot team-mate prices. The crew menu handlers set them, and they are summed into
        /// TotalCost.
        /// </summary>
        public float TeamAI1Cost = 0;
        public float TeamAI2Cost = 0;
        public float TeamAI3Cost = 0;
        public float TeamAI4Cost = 0;
        /// <summary>
        /// Bank staff spawned by StartRobbery. They cower once the crowd panics and for the rest of
        /// the robbery.
        /// </summary>
        public List<Ped> Tellers = new List<Ped>();
        /// <summary>
        /// Customers spawned by StartRobbery. Their alpha is set to 254 when they are made to
        /// cower, and OnTick reads that value as a sign that the crowd has been disturbed.
        /// </summary>
        public List<Ped> Civs = new List<Ped>();
        /// <summary>
        /// Hostile peds tied to the bank: the five security guards, the SWAT squads spawned during
        /// the robbery, and any police juggernaut. Each bank cleanup deletes the whole list.
        /// </summary>
        public List<Ped> Guards = new List<Ped>();
        /// <summary>
        /// Armed peds guarding the vehicles in stage 3. They are deleted when the vehicle reaches
        /// the factory, when stage 3 spawns them again, and in Dispose.
        /// </summary>
        public List<Ped> Peds = new List<Ped>();
        public bool GotKeyCard = false;
        /// <summary>
        /// Holds the keycard for gate D. StartRobbery spawns him with permanent events blocked, so
        /// he stays put until he is told to cower.
        /// </summary>
        public Ped Manager ;
        /// <summary>
        /// Set the first time the player comes within 2 units of either main door. While it is set,
        /// a disturbed customer forces the wanted level to 4.
        /// </summary>
        public bool LockedDoors = false;
        /// <summary>
        /// Latched panic flag. It is set by the keycard hold-up or by shooting or aiming at the
        /// guards, and cleared only by the bank cleanup paths.
        /// </summary>
        public bool CivsAreFreakingOut = false;
        public int TargetingTime = 0;
        public Blip DoorAblip;
        public Blip DoorBblip;
        public Blip DoorCblip;
        public Blip DoorDblip;
        /// <summary>
        /// One-shot guard for the door blips and gate locking on the first approach to the bank.
        /// StartRobbery resets it.
        /// </summary>
        public bool CreatedBlips = false;
        /// <summary>
        /// Each flag turns true when its patrol car comes within 20 units of the bank. All three
        /// must be true before stage 1 can end.
        /// </summary>
        public bool AtPosA = false;
        public bool AtPosB = false;
        public bool AtPosC = false;
        public Vector3 DoorLoc;
        public Vector3 VaultLoc;
        /// <summary>
        /// True while a robbery is under way. It controls HeistTime counting and the death cleanup.
        /// The jammer phase sets it on every tick, and completion or death clears it.
        /// </summary>
        public bool InHeist = false;
        /// <summary>
        /// Prop found near JammerPos and treated as the vault door. Its Z rotation is set to show
        /// it shut (160) or to swing it open and closed.
        /// </summary>
        public Prop VaultDoor;
        /// <summary>
        /// Cash cap rolled when the vault opens. StartRobbery resets it to 0.
        /// </summary>
        public int MaxPay;
        /// <summary>
        /// Cash grabbed so far in this robbery. StartRobbery resets it, and at completion it
        /// becomes the player's cut once TotalCost is subtracted.
        /// </summary>
        public int CurrentPay;
        public SaveCar SaveCar = new SaveCar();
        /// <summary>
        /// Sound ID requested once, when the script object is built. The alarm plays on it at the
        /// jammer, completion and death stop it, and Dispose releases it.
        /// </summary>
        public int Alarm_Sound = Function.Call<int>(Hash.GET_SOUND_ID);
        /// <summary>
        /// Makes the stage 3 guards spawn only once per stage start. Stage 3 in SetupHeist clears
        /// it again.
        /// </summary>
        public bool CreateEnemy;
        public int JuggerNautTimer;
        /// <summary>
        /// The defending and vault-open phases share this counter. It wraps at 120 ticks, and each
        /// wrap makes one roll for reinforcements.
        /// </summary>
        public int SwatTimer;/*If time is equal to a ceratin number, it will spawn swat*/
        /// <summary>
        /// Wraps at 150 ticks during the jammer phase. Each wrap rolls once for a police breach of
        /// a locked main door.
        /// </summary>
        public int BreachTimer;
        /// <summary>
        /// Goes up by one each tick while InHeist is set and the player is alive, so it counts
        /// ticks, not seconds. It is handed to the pass or fail screen and then reset to 0.
        /// </summary>
        public int HeistTime;/*Time it takes to finish the heist*/
        public int HeistTimer;
        public bool DrilledDoorE = false;
        public bool DrilledDoorF = false;
        /// <summary>
        /// Spawn point for Lester in stage 1, beside FactoryPos.
        /// </summary>
        public Vector3 LesterSpawn = new Vector3(721.7867f, -977.598300f, 24.00f);
        /// <summary>
        /// Escort ped for stage 1. OnTick keeps him near the player, and he is deleted at heist
        /// completion, when stage 1 is armed again, and in Dispose.
        /// </summary>
        public Ped Lester;

        /// <summary>
        /// Spawns an armoured police ped at position in the COP group and tracks it in Guards so bank
        /// cleanup deletes it with the guards.
        /// </summary>
        public void SpawnPoliceJug(Vector3 position)
        {
            // Built on the freemode model so the component and prop calls below can set a fixed
            // outfit slot by slot. The level-7 crew members in StartRobbery use the same model and
            // a similar component set.
            Ped JuggerNaut = World.CreatePed(PedHash.FreemodeMale01, position);
            Function.Call(Hash.SET_PED_PROP_INDEX, JuggerNaut, 0, 123, 0, 17);
            Function.Call(Hash.SET_PED_COMPONENT_VARIATION, JuggerNaut, 0, 0, 0, 1);
            Function.Call(Hash.SET_PED_COMPONENT_VARIATION, JuggerNaut, 1, 57, 0, 1);
            Function.Call(Hash.SET_PED_COMPONENT_VARIATION, JuggerNaut, 2, 0, 0, 1);
            Function.Call(Hash.SET_PED_COMPONENT_VARIATION, JuggerNaut, 3, 46, 0, 1);
            Function.Call(Hash.SET_PED_COMPONENT_VARIATION, JuggerNaut, 4, 84, 9, 1);
            Function.Call(Hash.SET_PED_COMPONENT_VARIATION, JuggerNaut, 5, 0, 0, 1);
            Function.Call(Hash.SET_PED_COMPONENT_VARIATION, JuggerNaut, 6, 10, 0, 1);
            Function.Call(Hash.SET_PED_COMPONENT_VARIATION, JuggerNaut, 7, 0, 0, 1);
            Function.Call(Hash.SET_PED_COMPONENT_VARIATION, JuggerNaut, 8, 97, 9, 1);
            Function.Call(Hash.SET_PED_COMPONENT_VARIATION, JuggerNaut, 9, 0, 0, 1);
            Function.Call(Hash.SET_PED_COMPONENT_VARIATION, JuggerNaut, 10, 0, 0, 1);
            Function.Call(Hash.SET_PED_COMPONENT_VARIATION, JuggerNaut, 11, 186, 9, 1);
            Function.Call(Hash.SET_PED_COMPONENT_VARIATION, JuggerNaut, 12, 0, 0, 1);
            // Action mode and the ballistic movement and strafe clipsets change how this ped walks
            // and aims compared with a standard ped.
            Function.Call(Hash.SET_PED_USING_ACTION_MODE, JuggerNaut, true, -1, 0);
            Function.Call(Hash.SET_PED_MOVEMENT_CLIPSET, JuggerNaut, "ANIM_GROUP_MOVE_BALLISTIC", 5f);/*Sets players moving animations*/
            Function.Call(Hash.SET_PED_STRAFE_CLIPSET, JuggerNaut, "MOVE_STRAFE_BALLISTIC");/*Sets Players anims*/
            Function.Call(Hash.SET_WEAPON_ANIMATION_OVERRIDE, JuggerNaut, 1429513766);
            int copGroup = Function.Call<int>(Hash.GET_HASH_KEY, "COP");
            Function.Call(Hash.SET_PED_RELATIONSHIP_GROUP_HASH, JuggerNaut, copGroup);
            JuggerNaut.RelationshipGroup = copGroup; /*Another option to add relationship group*/
            JuggerNaut.Weapons.Give(WeaponHash.CombatMGMk2, 9999, true, true);/*Gives Player Weaponm name, ammo, equip now, Force reload even if ped owns one*/
            JuggerNaut.CanSufferCriticalHits = false;/*Makes ped unaffected by critcal hits*/
            JuggerNaut.CanWrithe = false;/*Makes ped unable to flop around in pain*/
            JuggerNaut.AddBlip();
            // Health 400 and armour 1000, with no critical hits and no writhing, make it much
            // tougher than the SWAT peds spawned during the robbery, which keep their default
            // health.
            JuggerNaut.Health = 400;
            JuggerNaut.Armor = 1000;
            JuggerNaut.CurrentBlip.Sprite = BlipSprite.Juggernaut;
            JuggerNaut.CurrentBlip.Name = "Police Juggernaut";
            Guards.Add(JuggerNaut);
        }
        /// <summary>
        /// Reads HeistStage and VehicleChoosen from the Pacific_Standard section, using the current
        /// field values as defaults when a key is missing. If an exception is thrown, only a
        /// notification appears and both fields keep their earlier values.
        /// </summary>
        public void LoadIniFile(string iniName)
        {
            try
            {
                // Config is kept in a field because each stage completion later writes to it and
                // calls Save.
                Config = ScriptSettings.Load(iniName);
                HeistStage = Config.GetValue<int>("Pacific_Standard", "HeistStage", HeistStage);
                VehicleChoosen= Config.GetValue<string>("Pacific_Standard", "VehicleChoosen", VehicleChoosen);
            }
            catch (Exception)
            {
                // When this runs on the first load, Config is never assigned.
                UI.Notify("~r~Error~w~: Config.ini Failed To Load.");
            }
        }
        /// <summary>
        /// Runs the whole mission state machine. On every tick it processes the menus, keeps Lester
        /// and the robbers near the player, checks the start trigger, then runs each phase block
        /// whose flag is set. The blocks set and clear these flags themselves, so several can be
        /// active in one tick, and a phase that hands off usually sets the next flag in the same
        /// tick it clears its own.
        /// </summary>
        void OnTick(object sender, EventArgs e)
        {
            // The NativeUI pool must be processed on every tick to draw the menus and read input
            // for them.
            if (modMenuPool != null) modMenuPool.ProcessMenus();
            // Escort rule, repeated for Lester and each robber. Beyond 50 units a movement task
            // sends the ped to a random point within 1 unit of the player. Within 50 units the ped
            // is added to the player's group again, with full combat ability, on every tick. At
            // exactly 50 units neither branch runs.
            if (Lester != null)
            {
                if (World.GetDistance(Game.Player.Character.Position, Lester.Position) > 50f)
                {
                    Lester.Task.GoTo(Game.Player.Character.Position.Around(1f));
                }
                if (World.GetDistance(Game.Player.Character.Position, Lester.Position) < 50f)
                {
                    Ped ped = Lester;
                    PedGroup group = Game.Player.Character.CurrentPedGroup;
                    Function.Call(Hash.SET_PED_AS_GROUP_MEMBER, ped, group);
                    Function.Call(Hash.SET_PED_COMBAT_ABILITY, ped, 100);
                }
            }
            if (RobberA != null)
            {
                if (World.GetDistance(Game.Player.Character.Position, RobberA.Position) > 50f)
                {
                    RobberA.Task.RunTo(Game.Player.Character.Position.Around(1f));
                }
                if (World.GetDistance(Game.Player.Character.Position, RobberA.Position) < 50f)
                {
                    Ped ped = RobberA;
                    PedGroup group = Game.Player.Character.CurrentPedGroup;
                    Function.Call(Hash.SET_PED_AS_GROUP_MEMBER, ped, group);
                    Function.Call(Hash.SET_PED_COMBAT_ABILITY, ped, 100);
                }
            }
            if (RobberB != null)
            {
                if (World.GetDistance(Game.Player.Character.Position, RobberB.Position) > 50f)
                {
                    RobberB.Task.RunTo(Game.Player.Character.Position.Around(1f));
                }
                if (World.GetDistance(Game.Player.Character.Position, RobberB.Position) < 50f)
                {
                    Ped ped = RobberB;
                    PedGroup group = Game.Player.Character.CurrentPedGroup;
                    Function.Call(Hash.SET_PED_AS_GROUP_MEMBER, ped, group);
                    Function.Call(Hash.SET_PED_COMBAT_ABILITY, ped, 100);
                }
            }
            if (RobberC != null)
            {
                if (World.GetDistance(Game.Player.Character.Position, RobberC.Position) > 50f)
                {
                    RobberC.Task.RunTo(Game.Player.Character.Position.Around(1f));
                }
                if (World.GetDistance(Game.Player.Character.Position, RobberC.Position) < 50f)
                {
                    Ped ped = RobberC;
                    PedGroup group = Game.Player.Character.CurrentPedGroup;
                    Function.Call(Hash.SET_PED_AS_GROUP_MEMBER, ped, group);
                    Function.Call(Hash.SET_PED_COMBAT_ABILITY, ped, 100);
                }
            }
            // Standing within 2 units of the fixed point (1800, 1800, 1800) reloads the ini and
            // arms whichever stage it holds. This runs on every tick the player stays there, so
            // each of those ticks calls START again.
            if (World.GetDistance(Game.Player.Character.Position, new Vector3(1800f, 1800f, 1800f)) < 2f)
            {
                LoadIniFile("scripts//Payday.ini");
                START(); UI.Notify("~b~Starting/Continueing Heist : Pacific Standard Job~w~");
            }
            // Every mission phase below runs only while the player character is alive. The death
            // branch after this block handles the robbery cleanup.
            if (Game.Player.Character.IsAlive)
            {
                if (InHeist)
                {
                    // HeistTime goes up by one per tick, so its final value depends on how many
                    // ticks the robbery lasted.
                    HeistTime++;
                }
                // placedJammer is the active-robbery flag. It stays true from StartRobbery until the
                // player reaches the vault marker.
                if (placedJammer)
                {
                    // Every 150 ticks two rolls from 1 to 99 are drawn. The second roll picks the
                    // door (1 to 49 door A, 50 to 99 door B), and the first must be 5 or less for
                    // a locked door to be blown open. For example, door A falls with probability
                    // 49/99 × 5/99, about 2.5 percent per check. A breach unlocks the door and
                    // sets off an explosion at it.
                    if (BreachTimer != 150)
                    {
                        BreachTimer++;
                    }
                    if (BreachTimer == 150)
                    {
                        BreachTimer = 0;
                        Random random = new Random();
                        int RNumberd = random.Next(1, 100);
                        int RNumber3 = random.Next(1, 100);
                        if (DoorALocked)
                        {
                            if (RNumber3 < 50)
                            {
                                if (RNumberd <= 5)
                                {
                                    DoorALocked = false;
                                    World.AddExplosion(DoorApos, ExplosionType.ProxMine, 10, 3);
                                    UI.Notify("~y~ Lester ~w~ : The Cops have breached Door A!");
                                }
                            }
                        }
                        if (DoorBLocked)
                        {
                            if (RNumber3 >= 50)
                            {
                                if (RNumberd <= 5)
                                {
                                    DoorBLocked = false;
                                    World.AddExplosion(DoorBPos, ExplosionType.ProxMine, 10, 3);
                                    UI.Notify("~y~ Lester ~w~ : The Cops have breached Door B!");
                                }
                            }
                        }
                    }
                    // Set again on every tick of this phase, which keeps HeistTime counting and
                    // arms the death cleanup.
                    InHeist = true;
                    // While C or D is locked, each prop within 1 unit of its position is forced to
                    // a fixed heading on every tick (-20 for C, -110 for D). A gate that gets
                    // pushed therefore snaps back shut.
                    Prop[] GateCC = World.GetNearbyProps(DoorCPos, 1f);
                    Prop[] GateDD = World.GetNearbyProps(DoorDPos, 1f);
                    foreach (Prop p in GateCC) /*And, in the array*/
                    {
                        if (p != null)
                        {
                            if (DoorCLocked)
                                p.Rotation = new Vector3(p.Rotation.X, p.Rotation.Y, -20f);
                        }
                    }
                    foreach (Prop p in GateDD) /*And, in the array*/
                    {
                        if (p != null)
                        {
                            if (DoorDLocked)
                                p.Rotation = new Vector3(p.Rotation.X, p.Rotation.Y, -110f);
                        }
                    }
                    // Once a vault door is known, the search is repeated on every tick, and the
                    // last prop found within 3 units replaces it.
                    if (VaultDoor != null)
                    {
                        // The last prop found within 3 units becomes the tracked vault door.
                        Prop[] Door = World.GetNearbyProps(JammerPos, 3f);
                        foreach (Prop p in Door) /*And, in the array*/
                        {
                            if (p != null)
                            {
                                VaultDoor = p;
                            }
                        }
                    }
                    // After the keycard unlocks D, both gate models near it are unfrozen on every
                    // tick so the gate can be pushed open.
                    if (DoorDLocked == false)
                    {
                        Prop[] GateD = World.GetNearbyProps(DoorDPos, 5f, "hei_v_ilev_bk_gate2_pris");
                        Prop[] GateD2 = World.GetNearbyProps(DoorDPos, 5f, "hei_v_ilev_bk_gate_pris");
                        foreach (Prop p2 in GateD2) /*And, in the array*/
                        {
                            if (p2 != null)
                            {
                                p2.FreezePosition = false;
                            }
                        }
                        foreach (Prop p2 in GateD) /*And, in the array*/
                        {
                            if (p2 != null)
                            {
                                p2.FreezePosition = false;
                            }
                        }
                    }
                    // A customer with alpha 254 has already been made to cower. Once the doors
                    // have been locked, that alone pins the wanted level at 4.
                    foreach (Ped p in Civs)
                    {
                        if (p != null)
                        {
                            if (p.Alpha == 254)
                            {
                                if (LockedDoors)
                                {
                                    Game.Player.WantedLevel = 4;
                                }
                            }
                        }
                    }
                    // The first time the player comes within 2 units of door A or B, both gate
                    // models at C and at D are frozen in place. LockedDoors keeps this from
                    // running again.
                    if (LockedDoors == false)
                    {
                        if (World.GetDistance(Game.Player.Character.Position, DoorBPos) < 2f || World.GetDistance(Game.Player.Character.Position, DoorApos) < 2f)
                        {
                            LockedDoors = true;
                            Prop[] GateC = World.GetNearbyProps(DoorCPos, 5f, "hei_v_ilev_bk_gate2_pris");
                            Prop[] GateC2 = World.GetNearbyProps(DoorCPos, 5f, "hei_v_ilev_bk_gate_pris");
                            Prop[] GateD = World.GetNearbyProps(DoorDPos, 5f, "hei_v_ilev_bk_gate2_pris");
                            Prop[] GateD2 = World.GetNearbyProps(DoorDPos, 5f, "hei_v_ilev_bk_gate_pris");
                            foreach (Prop p2 in GateC2) /*And, in the array*/
                            {
                                if (p2 != null)
                                {
                                    p2.FreezePosition = true;
                                }
                            }
                            foreach (Prop p2 in GateC) /*And, in the array*/
                            {
                                if (p2 != null)
                                {
                                    p2.FreezePosition = true;
                                }
                            }
                            foreach (Prop p2 in GateD2) /*And, in the array*/
                            {
                                if (p2 != null)
                                {
                                    p2.FreezePosition = true;
                                }
                            }
                            foreach (Prop p2 in GateD) /*And, in the array*/
                            {
                                if (p2 != null)
                                {
                                    p2.FreezePosition = true;
                                }
                            }
                        }
                    }
                    if (GotKeyCard == false)
                    {
                        // Manager is created in StartRobbery before placedJammer is set, so it
                        // exists whenever this block runs.
                        if (World.GetDistance(Game.Player.Character.Position, Manager.Position) < 5f)
                        {
                            DisplayHelpTextThisFrame("Target the manager with a gun to get him to, drop the keycard for the security gate");
                            // Aiming at the manager from within 5 units is enough to take the
                            // keycard. Gate D unlocks, the manager cowers, the crowd panics and
                            // the wanted level jumps to 4. GotKeyCard ends this check for the rest
                            // of the robbery.
                            if (Game.Player.IsTargetting(Manager))
                            {
                                DoorDLocked = false;
                                UI.Notify("~y~ Lester ~w~ : Good, Gate D can now be unlocked");
                                GotKeyCard = true;
                                Manager.Task.Cower(9999);
                                CivsAreFreakingOut = true;
                                Game.Player.WantedLevel = 4;
                            }

                            // The red cone is drawn 1 unit above the manager's head on each tick
                            // the player is near him and the keycard has not been taken.
                            Vector3 abovePos = new Vector3(Manager.Position.X, Manager.Position.Y, Manager.Position.Z + 1f);
                            World.DrawMarker(MarkerType.UpsideDownCone, abovePos, Vector3.Zero, Vector3.Zero, new Vector3(1, 1, 2), Color.Red);
                        }
                    }
                    // Once panic is latched, every tick makes the tellers and customers cower,
                    // marks each customer with alpha 254, and moves each guard into the
                    // HATES_PLAYER group with a task to fight the player.
                    if (CivsAreFreakingOut)
                    {
                        foreach (Ped p in Tellers)
                        {
                            if (p != null)
                            {
                                p.Task.Cower(9999);
                            }
                        }
                        foreach (Ped p in Civs)
                        {
                            if (p != null)
                            {
                                p.Task.Cower(9999);
                                p.Alpha = 254;
                            }
                        }
                        // The guard group hash is looked up again for each guard on each tick.
                        // Guards includes any SWAT peds spawned during the robbery.
                        foreach (Ped p in Guards)
                        {
                            if (p != null)
                            {
                                int hate = Function.Call<int>(Hash.GET_HASH_KEY, "HATES_PLAYER");
                                Function.Call(Hash.SET_PED_RELATIONSHIP_GROUP_HASH, p, hate);
                                Function.Call(Hash.SET_PED_COMBAT_ATTRIBUTES, p, 0, 0);
                                p.Task.FightAgainst(Game.Player.Character);
                            }
                        }
                    }
                    // Panic can only be triggered while at least one main door is locked and the
                    // door blips exist. The triggers are the player shooting, the player aiming at
                    // a guard, or a guard fighting or shooting.
                    if (DoorALocked == true || DoorBLocked == true)
                    {
                        if (CreatedBlips)
                        {
                            if (Game.Player.Character.IsShooting)
                            {
                                CivsAreFreakingOut = true;
                            }
                            foreach (Ped p in Guards)
                            {
                                if (p != null)
                                {
                                    if (Game.Player.IsTargetting(p))
                                    {
                                        CivsAreFreakingOut = true;
                                    }
                                    if (p.IsInCombatAgainst(Game.Player.Character))
                                    {
                                        CivsAreFreakingOut = true;
                                    }
                                    if (p.IsShooting)
                                    {
                                        CivsAreFreakingOut = true;
                                    }
                                }
                            }
                        }
                    }
                    // The first approach within 10 units of the bank or of either main door shows
                    // Lester's briefing, creates blips for A, B and D, marks C and D locked and
                    // freezes both gate models at each. CreatedBlips makes this happen once until
                    // StartRobbery resets it.
                    if (World.GetDistance(Game.Player.Character.Position, BankMarker) < 10f || World.GetDistance(Game.Player.Character.Position, DoorApos) < 10f || World.GetDistance(Game.Player.Character.Position, DoorBPos) < 10f)
                    {
                        if (CreatedBlips == false)
                        {
                            UI.Notify("~y~ Lester ~w~ : Lock the main doors, and control the crowd inside, grab the keycard from the manager to open the gate protecting the vault!");
                            CreatedBlips = true;
                            DoorAblip = World.CreateBlip(DoorApos);
                            DoorAblip.Sprite = BlipSprite.TargetA;
                            DoorAblip.Name = "Door A";
                            DoorBblip = World.CreateBlip(DoorBPos);
                            DoorBblip.Sprite = BlipSprite.TargetB;
                            DoorBblip.Name = "Door B";
                            DoorDblip = World.CreateBlip(DoorDPos);
                            DoorDblip.Sprite = BlipSprite.TargetD;
                            DoorDblip.Name = "Door D";
                            // These flags are set again here even though StartRobbery already set
                            // them, so the gates are locked before the player enters.
                            DoorCLocked = true;
                            DoorDLocked = true;
                            Prop[] GateC = World.GetNearbyProps(DoorCPos, 5f, "hei_v_ilev_bk_gate2_pris");
                            Prop[] GateC2 = World.GetNearbyProps(DoorCPos, 5f, "hei_v_ilev_bk_gate_pris");
                            Prop[] GateD = World.GetNearbyProps(DoorDPos, 5f, "hei_v_ilev_bk_gate2_pris");
                            Prop[] GateD2 = World.GetNearbyProps(DoorDPos, 5f, "hei_v_ilev_bk_gate_pris");
                            foreach (Prop p2 in GateC2) /*And, in the array*/
                            {
                                if (p2 != null)
                                {
                                    p2.FreezePosition = true;
                                }
                            }
                            foreach (Prop p2 in GateC) /*And, in the array*/
                            {
                                if (p2 != null)
                                {
                                    p2.FreezePosition = true;
                                }
                            }
                            foreach (Prop p2 in GateD2) /*And, in the array*/
                            {
                                if (p2 != null)
                                {
                                    p2.FreezePosition = true;
                                }
                            }
                            foreach (Prop p2 in GateD) /*And, in the array*/
                            {
                                if (p2 != null)
                                {
                                    p2.FreezePosition = true;
                                }
                            }
                        }
                    }
                    // The getaway vehicle's blip was created at a fixed position, so it follows
                    // the vehicle only because its position is copied on every tick.
                    if (InsurgentBlip != null)
                    {
                        InsurgentBlip.Position = Insurgent.Position;
                    }
                    if (KurumaBlip != null)
                    {
                        KurumaBlip.Position = Kuruma.Position;
                    }
                    // Door lock prompt. A marker shows within 30 units, and within 2 units
                    // pressing Context locks the door and freezes each bank door model within 5
                    // units of the player. Locking is offered only while the door is unlocked; the
                    // escape phase offers the reverse.
                    if (DoorBLocked == false)
                    {
                        if (World.GetDistance(Game.Player.Character.Position, DoorBPos) < 30f)
                        {
                            if (DoorBLocked == false)
                                World.DrawMarker(MarkerType.VerticalCylinder, DoorBPos, Vector3.Zero, Vector3.Zero, new Vector3(1, 1, 1), Color.Red);
                        }
                        if (World.GetDistance(Game.Player.Character.Position, DoorBPos) < 2.0)
                        {
                            if (Game.IsControlJustPressed(2, GTA.Control.Context))
                            {
                                DoorBLocked = true;
                                // The door search is centred on the player, not on DoorBPos, so
                                // where the player stands at the key press decides which door
                                // models are frozen.
                                Prop[] DoorBpropA = World.GetNearbyProps(Game.Player.Character.Position, 5f, "hei_prop_hei_bankdoor_new");
                                foreach (Prop p2 in DoorBpropA) /*And, in the array*/
                                {
                                    if (p2 != null)
                                    {
                                        p2.FreezePosition = true;
                                    }
                                }
                            }
                            DisplayHelpTextThisFrame("Wait for the Door to Close, then Press E to Lock it");
                        }
                    }
                    // Same prompt for door A. Its search is also centred on the player.
                    if (DoorALocked == false)
                    {
                        if (World.GetDistance(Game.Player.Character.Position, DoorApos) < 30f)
                        {
                            if (DoorALocked == false)
                                World.DrawMarker(MarkerType.VerticalCylinder, DoorApos, Vector3.Zero, Vector3.Zero, new Vector3(1, 1, 1), Color.Red);
                        }
                        if (World.GetDistance(Game.Player.Character.Position, DoorApos) < 2.0)
                        {
                            if (Game.IsControlJustPressed(2, GTA.Control.Context))
                            {
                                DoorALocked = true;
                                Prop[] DoorBpropA = World.GetNearbyProps(Game.Player.Character.Position, 5f, "hei_prop_hei_bankdoor_new");
                                foreach (Prop p2 in DoorBpropA) /*And, in the array*/
                                {
                                    if (p2 != null)
                                    {
                                        p2.FreezePosition = true;
                                    }
                                }
                            }
                            DisplayHelpTextThisFrame("Wait for the Door to Close, then Press E to Lock it");
                        }
                    }
                    // The jammer marker shows within 30 units of JammerPos.
                    if (World.GetDistance(Game.Player.Character.Position, JammerPos) < 30f)
                    {
                        World.DrawMarker(MarkerType.VerticalCylinder, JammerPos, Vector3.Zero, Vector3.Zero, new Vector3(1, 1, 2), Color.Red);
                    }
                    // Coming within 9 units picks the last prop found within 3 units of JammerPos
                    // as the vault door and freezes it, but only if no vault door has been chosen
                    // yet.
                    if (World.GetDistance(Game.Player.Character.Position, JammerPos) < 9f)
                    {
                        if (VaultDoor == null)
                        {
                            Prop[] Door = World.GetNearbyProps(JammerPos, 3f);
                            foreach (Prop p in Door) /*And, in the array*/
                            {
                                if (p != null)
                                {
                                    VaultDoor= p;
                                    p.FreezePosition = true;
                                }
                            }
                        }
                    }
                        // Coming within 3 units places the jammer. The alarm starts at JammerPos,
                        // this phase ends because placedJammer is cleared, and Waittime is set
                        // from Hackerskill. For example, Hackerskill 2 gives 200 steps of 30
                        // ticks, 6000 ticks in all.
                        if (World.GetDistance(Game.Player.Character.Position, JammerPos) < 3f)
                    {
                        Function.Call(Hash.PLAY_SOUND_FROM_COORD, Alarm_Sound, "Burglar_Bell", JammerPos.X, JammerPos.Y, JammerPos.Z, "Generic_Alarms", false, 0, false);
                        placedJammer = false;
                        // This table replaces the Waittime that StartRobbery set, so these are the
                        // values the countdown actually starts from.
                        if (Hackerskill == 0) Waittime = 275;
                        if (Hackerskill == 1) Waittime = 225;
                        if (Hackerskill == 2) Waittime = 200;
                        if (Hackerskill == 3) Waittime = 175;
                        if (Hackerskill == 4) Waittime = 150;
                        if (Hackerskill == 5) Waittime = 120;
                        Game.Player.WantedLevel = 4;
                        DisplayHelpTextThisFrame("~y~ Lester ~w~ : ok the jammer is decoding the safes security, defend the cops");
                        // Script.Wait holds this script for 200 ms between the two help messages,
                        // so nothing else in OnTick runs during that pause.
                        Script.Wait(200);
                        DisplayHelpTextThisFrame("~y~ Lester ~w~ : Time untill Vault Opens : " + Waittime);
                        DefendingCops = true;
                    }
                }
                // While the jammer works, the vault door is held at heading 160, the tellers and
                // customers are kept cowering, SWAT may arrive, and Waittime counts down one step
                // every 30 ticks.
                if (DefendingCops)
                {
                    if (SwatTimer != 120)
                    {
                        SwatTimer++;
                    }
                    // Every 120 ticks two rolls from 1 to 99 decide reinforcements. A first roll
                    // below 20 spawns three SWAT near door A. Otherwise, a second roll below 20
                    // together with a first roll above 20 spawns three near door B, so a first
                    // roll of exactly 20 spawns none. Each ped is created only while the player is
                    // within 200 units of the Bank blip, and each is added to Guards.
                    if (SwatTimer == 120)
                    {
                        SwatTimer = 0;
                        Random random = new Random();
                        int RNumberc = random.Next(1, 100);
                        int RNumber3c = random.Next(1, 100);
                        if (RNumberc < 20)
                        {
                            for (int i = 0; i < 3; i++)
                            {
                                if (World.GetDistance(Game.Player.Character.Position, Bank.Position) < 200f)
                                {
                                    Ped HostageSwat = World.CreatePed(PedHash.Swat01SMY, DoorApos.Around(10f), 24f);
                                    HostageSwat.Weapons.Give(WeaponHash.CarbineRifle, 9999, true, true);
                                    HostageSwat.Task.FightAgainst(Game.Player.Character);
                                    Guards.Add(HostageSwat);
                                    UI.Notify("~y~ Lester ~w~ : Swat been dropped through the roof to free hostiges");
                                }
                            }
                        }
                        if (RNumber3c < 20)
                        {
                            if (RNumberc > 20)
                            {
                                for (int i = 0; i < 3; i++)
                                {
                                    if (World.GetDistance(Game.Player.Character.Position, Bank.Position) < 200f)
                                    {
                                        Ped HostageSwat = World.CreatePed(PedHash.Swat01SMY, DoorBPos.Around(10f), 24f);
                                        HostageSwat.Weapons.Give(WeaponHash.CarbineRifle, 9999, true, true);
                                        HostageSwat.Task.FightAgainst(Game.Player.Character);
                                        Guards.Add(HostageSwat);
                                        UI.Notify("~y~ Lester ~w~ : Swat been dropped through the roof to free hostiges");
                                    }
                                }
                            }
                        }
                    }
                    // Forcing the heading to 160 on every tick keeps the vault shut for as long as
                    // the countdown runs.
                    if (VaultDoor != null)
                    {
                        VaultDoor.Rotation = new Vector3(0, 0, 160f);
                    }
                    foreach (Ped p in Tellers)
                    {
                        if (p != null)
                        {
                            p.Task.Cower(9999);
                        }
                    }
                    foreach (Ped p in Civs)
                    {
                        if (p != null)
                        {
                            p.Task.Cower(9999);
                            p.Alpha = 254;
                        }
                    }
                    // Each step lowers Waittime by one and re-asserts wanted level 4, so the
                    // police pressure cannot lapse during the countdown.
                    if (Waittime != 0)
                    {
                        if (timer != 30)
                        {
                            timer++;
                        }
                        if (timer == 30)
                        {
                            timer = 0;
                            Waittime--;
                            Game.Player.WantedLevel = 4;
                            DisplayHelpTextThisFrame("~y~ Lester ~w~ : Time untill Vault Opens : " + Waittime);
                        }
                    }
                    // At zero, each prop within 10 units of JammerPos is unfrozen, the vault phase
                    // begins and the payout cap is rolled, all in the same tick.
                    if (Waittime == 0 )
                    {
                        Prop[] Doors = World.GetNearbyProps(JammerPos, 10f);
                        foreach (Prop p in Doors) /*And, in the array*/
                        {
                            if (p != null)
                            {
                                p.FreezePosition = false;
                            }
                        }
                        DefendingCops = false;
                        VaultOpen = true;
                        DisplayHelpTextThisFrame("~y~ Lester ~w~ : Ok head to the vault to grab the money!");
                        Random random = new Random();
                        // random.Next leaves out the upper bound, so MaxPay lies between
                        // 12,000,000 and 33,999,999.
                        MaxPay = random.Next(12000000, 34000000);
                    }
                }
                // Runs from the end of the countdown until the heist completes, and stays set
                // through the escape. It keeps the door swinging, the SWAT rolls going and the
                // crowd cowering, and serves the cash point at (265.6, 213.6, 100).
                if (VaultOpen)
                {
                    // If no vault door was found before the countdown ended, the search and freeze
                    // run again here.
                    if(VaultDoor ==null)
                    {
                        if (VaultDoor == null)
                        {
                            Prop[] Door = World.GetNearbyProps(JammerPos, 3f);
                            foreach (Prop p in Door) /*And, in the array*/
                            {
                                if (p != null)
                                {
                                    VaultDoor = p;
                                    p.FreezePosition = true;
                                }
                            }
                        }
                    }
                    // Door swing: within 12 units the heading drops 0.5 per tick while it is at
                    // least -15, and beyond 8 units it rises 0.5 per tick while it is at most 160.
                    // Between 8 and 12 units both run and cancel out, so the door holds still. A
                    // full swing from 160 to -15 takes 350 ticks.
                    if (VaultDoor != null)
                    {
                        if (World.GetDistance(Game.Player.Character.Position, VaultDoor.Position) < 8f)UI.Notify("Vualt Open");
                        if (VaultDoor != null)
                        {
                            if (World.GetDistance(Game.Player.Character.Position, VaultDoor.Position) < 12f)
                            {
                                Prop p = VaultDoor;
                                if (p.Rotation.Z >= -15f) p.Rotation = new Vector3(p.Rotation.X, p.Rotation.Y, p.Rotation.Z - 0.5f);
                            }
                            if (World.GetDistance(Game.Player.Character.Position, VaultDoor.Position) > 8f)
                            {
                                Prop p = VaultDoor;
                                if (p.Rotation.Z <= 160f) p.Rotation = new Vector3(p.Rotation.X, p.Rotation.Y, p.Rotation.Z +0.5f);
                            }
                        }
                    }
                    // Uses the same timer and the same rolls as the defending phase, so
                    // reinforcements keep coming for as long as this phase is set and the player
                    // stays within 200 units of the bank.
                    if (SwatTimer != 120)
                    {
                        SwatTimer++;
                    }
                    if (SwatTimer == 120)
                    {
                        SwatTimer = 0;
                        Random random = new Random();
                        int RNumberc = random.Next(1, 100);
                        int RNumber3c = random.Next(1, 100);
                        if (RNumberc < 20)
                        {
                            for (int i = 0; i < 3; i++)
                            {
                                if (World.GetDistance(Game.Player.Character.Position, Bank.Position) < 200f)
                                {
                                    Ped HostageSwat = World.CreatePed(PedHash.Swat01SMY, DoorApos.Around(10f), 24f);
                                    HostageSwat.Weapons.Give(WeaponHash.CarbineRifle, 9999, true, true);
                                    HostageSwat.Task.FightAgainst(Game.Player.Character);
                                    Guards.Add(HostageSwat);
                                    UI.Notify("~y~ Lester ~w~ : Swat been dropped through the roof to free hostiges");
                                }
                            }
                        }
                        if (RNumber3c < 20)
                        {
                            if (RNumberc > 20)
                            {
                                for (int i = 0; i < 3; i++)
                                {
                                    if (World.GetDistance(Game.Player.Character.Position, Bank.Position) < 200f)
                                    {
                                        Ped HostageSwat = World.CreatePed(PedHash.Swat01SMY, DoorBPos.Around(10f), 24f);
                                        HostageSwat.Weapons.Give(WeaponHash.CarbineRifle, 9999, true, true);
                                        HostageSwat.Task.FightAgainst(Game.Player.Character);
                                        Guards.Add(HostageSwat);
                                        UI.Notify("~y~ Lester ~w~ : Swat been dropped through the roof to free hostiges");
                                    }
                                }
                            }
                        }
                    }
                    // The crowd is made to cower again on every tick of this phase, and each
                    // customer keeps the alpha 254 marker.
                    foreach (Ped p in Tellers)
                    {
                        if (p != null)
                        {
                            p.Task.Cower(9999);
                        }
                    }
                    foreach (Ped p in Civs)
                    {
                        if (p != null)
                        {
                            p.Task.Cower(9999);
                            p.Alpha = 254;
                        }
                    }
                    // The marker at the cash point shows within 30 units of it.
                    if (World.GetDistance(Game.Player.Character.Position, new Vector3(265.6021f, 213.6013f, 100.00f)) < 30f)
                    {
                        World.DrawMarker(MarkerType.VerticalCylinder, new Vector3(265.6021f, 213.6013f, 100.00f), Vector3.Zero, Vector3.Zero, new Vector3(1, 1, 2), Color.Red);
                    }
                    // Within 3 units, each tick with Context held adds 25,000 to 124,999 while
                    // CurrentPay is still at most MaxPay, so the total can pass the cap by one
                    // grab. For example, with MaxPay 12,000,000 and CurrentPay 11,990,000 a grab
                    // is still allowed, and 100,000 more leaves 12,090,000, after which no further
                    // grabs are possible.
                    if (World.GetDistance(Game.Player.Character.Position, new Vector3(265.6021f, 213.6013f, 100.00f)) < 3f)
                    {
                        if (Hackerskill == 0) Waittime = 275;
                        if (Hackerskill == 1) Waittime = 225;
                        if (Hackerskill == 2) Waittime = 200;
                        if (Hackerskill == 3) Waittime = 175;
                        if (Hackerskill == 4) Waittime = 150;
                        if (Hackerskill == 5) Waittime = 120;
                        Game.Player.WantedLevel = 4;
                        // The two prompts split on the cap, and a total exactly equal to MaxPay
                        // satisfies both, so both prompts are issued in that tick.
                        if (CurrentPay <= MaxPay)
                        {
                            DisplayHelpTextThisFrame("Press ~INPUT_CONTEXT~ to grab money, Cash Secured : $" + CurrentPay.ToString("N"));
                        }
                        if (CurrentPay >= MaxPay)
                        {
                            DisplayHelpTextThisFrame("Press ~INPUT_CONTEXT~ to grab money, Cash Secured : $" + CurrentPay.ToString("N") + " (MAX) ");
                        }
                        if (Game.IsControlPressed(2, GTA.Control.Context))
                        {
                            if (CurrentPay <= MaxPay)
                            {
                                Game.Player.Character.Task.PlayAnimation("anim@heists@ornate_bank@grab_cash", "grab", 34f, 2500, false, 0f);
                                Random random = new Random();
                                // Script.Wait(100) after each grab holds the script for 100 ms,
                                // which spaces out the grabs while the button stays held.
                                CurrentPay = CurrentPay + random.Next(25000, 125000);
                                Script.Wait(100);
                                Audio.SetAudioFlag("LoadMPData", true);
                                Audio.PlaySoundFrontend("LOCAL_PLYR_CASH_COUNTER_COMPLETE", "DLC_HEISTS_GENERAL_FRONTEND_SOUNDS");
                                Audio.SetAudioFlag("LoadMPData", false);
                            }
                        }
                        // The first visit to the cash point shows the escape message and starts
                        // the escape phase. Hiding the bank route from here on clears the way for
                        // the drive out.
                        if (!escapingcops) UI.Notify("~y~ Lester ~w~ : Load up as much as you can and then head to the getaway car and escape the cops");
                        escapingcops = true;
                        Bank.ShowRoute = false;
                    }
                }
                // Within 200 units of the bank the wanted level is pinned at 4, so it can only
                // fall to 0 once the player has got away from the bank. The main doors can be
                // unlocked here with the same Context prompt that locked them.
                if (escapingcops)
                {
                    if (VaultDoor != null)
                    {
                        if (World.GetDistance(Game.Player.Character.Position, VaultDoor.Position) < 8f) UI.Notify("Vualt Open");
                        if (VaultDoor != null)
                        {
                            if (World.GetDistance(Game.Player.Character.Position, VaultDoor.Position) < 12f)
                            {
                                Prop p = VaultDoor;
                                if (p.Rotation.Z >= -15f) p.Rotation = new Vector3(p.Rotation.X, p.Rotation.Y, p.Rotation.Z - 0.5f);
                            }
                            if (World.GetDistance(Game.Player.Character.Position, VaultDoor.Position) > 8f)
                            {
                                Prop p = VaultDoor;
                                if (p.Rotation.Z <= 160f) p.Rotation = new Vector3(p.Rotation.X, p.Rotation.Y, p.Rotation.Z + 0.5f);
                            }
                        }
                    }
                    // The wanted level is set to 4 on every tick the player is near the bank,
                    // whether or not the doors are locked.
                    if (World.GetDistance(Game.Player.Character.Position, BankMarker) < 200f)
                    {
                        if (DoorBLocked == false || DoorALocked == false)
                        {
                            if (JuggerNautTimer != 80)
                            {
                                JuggerNautTimer++;
                            }
                            if (JuggerNautTimer == 80)
                            {
                                JuggerNautTimer = 0;
                            }
                        }
                        Game.Player.WantedLevel = 4;
                    }
                    foreach (Ped p in Tellers)
                    {
                        if (p != null)
                        {
                            p.Task.Cower(9999);
                        }
                    }
                    foreach (Ped p in Civs)
                    {
                        if (p != null)
                        {
                            p.Task.Cower(9999);
                            p.Alpha = 254;
                        }
                    }
                    // Unlock prompt for door B. It is offered only while the door is locked and,
                    // like locking, it unfreezes the door models within 5 units of the player.
                    if (DoorBLocked == true)
                    {
                        if (World.GetDistance(Game.Player.Character.Position, DoorBPos) < 30f)
                        {
                            if (DoorBLocked == true)
                                World.DrawMarker(MarkerType.VerticalCylinder, DoorBPos, Vector3.Zero, Vector3.Zero, new Vector3(1, 1, 1), Color.Red);
                        }
                        if (World.GetDistance(Game.Player.Character.Position, DoorBPos) < 2.0)
                        {
                            if (Game.IsControlJustPressed(2, GTA.Control.Context))
                            {
                                DoorBLocked = false;
                                Prop[] DoorBpropA = World.GetNearbyProps(Game.Player.Character.Position, 5f, "hei_prop_hei_bankdoor_new");
                                foreach (Prop p2 in DoorBpropA) /*And, in the array*/
                                {
                                    if (p2 != null)
                                    {
                                        p2.FreezePosition = false;
                                    }
                                }
                            }
                            DisplayHelpTextThisFrame("Door B has been unlocked");
                        }
                    }
                    if (DoorALocked == true)
                    {
                        if (World.GetDistance(Game.Player.Character.Position, DoorApos) < 30f)
                        {
                            if (DoorALocked == true)
                                World.DrawMarker(MarkerType.VerticalCylinder, DoorApos, Vector3.Zero, Vector3.Zero, new Vector3(1, 1, 1), Color.Red);
                        }
                        if (World.GetDistance(Game.Player.Character.Position, DoorApos) < 2.0)
                        {
                            if (Game.IsControlJustPressed(2, GTA.Control.Context))
                            {
                                DoorALocked = false;
                                Prop[] DoorBpropA = World.GetNearbyProps(Game.Player.Character.Position, 5f, "hei_prop_hei_bankdoor_new");
                                foreach (Prop p2 in DoorBpropA) /*And, in the array*/
                                {
                                    if (p2 != null)
                                    {
                                        p2.FreezePosition = false;
                                    }
                                }
                            }
                            DisplayHelpTextThisFrame("Door A has been unlocked");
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
                    // Losing the cops ends the escape and starts the drive to the factory in the
                    // same tick.
                    if (Game.Player.WantedLevel == 0)
                    {
                        DisplayHelpTextThisFrame("~y~ Lester ~w~ : go to the factory to get the money");
                        escapingcops = false;
                        HeadingtoFactory = true;
                    }
                }
                // The vault door keeps swinging and the getaway blip keeps following the vehicle
                // while the player drives back.
                if (HeadingtoFactory)
                {
                    if (VaultDoor != null)
                    {
                        if (World.GetDistance(Game.Player.Character.Position, VaultDoor.Position) < 8f) UI.Notify("Vualt Open");
                        if (VaultDoor != null)
                        {
                            if (World.GetDistance(Game.Player.Character.Position, VaultDoor.Position) < 12f)
                            {
                                Prop p = VaultDoor;
                                if (p.Rotation.Z >= -15f) p.Rotation = new Vector3(p.Rotation.X, p.Rotation.Y, p.Rotation.Z - 0.5f);
                            }
                            if (World.GetDistance(Game.Player.Character.Position, VaultDoor.Position) > 8f)
                            {
                                Prop p = VaultDoor;
                                if (p.Rotation.Z <= 160f) p.Rotation = new Vector3(p.Rotation.X, p.Rotation.Y, p.Rotation.Z + 0.5f);
                            }
                        }
                    }
                    Bank.ShowRoute = false;
                    if (InsurgentBlip != null)
                    {
                        InsurgentBlip.Position = Insurgent.Position;
                    }
                    if (KurumaBlip != null)
                    {
                        KurumaBlip.Position = Kuruma.Position;
                    }
                    // Completion needs the wanted level at 0 and the player within 4 units of
                    // FactoryPos.
                    if (Game.Player.WantedLevel == 0)
                    {
                        if (World.GetDistance(Game.Player.Character.Position, FactoryPos) < 100f)
                        {
                            World.DrawMarker(MarkerType.VerticalCylinder, FactoryPos, Vector3.Zero, Vector3.Zero, new Vector3(6, 6, 2), Color.Red);
                        }
                        if (World.GetDistance(Game.Player.Character.Position, FactoryPos) < 4f)
                        {
                            // Lester is deleted here if stage 1 left him alive.
                            if (Lester != null)
                            {
                                Lester.Delete();
                            }
                            Function.Call(Hash.STOP_SOUND, Alarm_Sound);
                            // Component 9 is cleared again here; StartRobbery set it to variation 6
                            // for the robbery.
                            Function.Call(Hash.SET_PED_COMPONENT_VARIATION, Game.Player.Character, 9, 0, 0, 1);
                            // The player counts as the first survivor, plus one for each living
                            // robber. For example, two robbers hired and one killed gives 2.
                            int CrewAlive = 1;
                            if (RobberA != null)
                            {
                                if (RobberA.IsAlive) { CrewAlive++; }
                            }
                            if (RobberB != null)
                            {
                                if (RobberB.IsAlive) { CrewAlive++; }
                            }
                            if (RobberC != null)
                            {
                                if (RobberC.IsAlive) { CrewAlive++; }
                            }
                            // The player's cut is the haul minus the crew cost and can be
                            // negative. For example, 200,000 grabbed with a 414,000 hacker leaves
                            // -214,000, which is still added to Game.Player.Money further down.
                            float PlayerCut = CurrentPay - TotalCost;
                            MissionScreen MissionScreen = new MissionScreen();
                            // The cut, crew cost, survivor count and HeistTime are passed to the
                            // mission screen before HeistTime is reset to 0.
                            MissionScreen.SetPass("", (int)PlayerCut, (int)TotalCost, "The Player has died", CrewAlive, HeistTime, 3);
                            HeistTime = 0;
                            // The 300 ms fade-out, the removal of the robbery's blips, peds and
                            // vehicles, and the 300 ms fade-in run in that order within this one
                            // tick.
                            Game.FadeScreenOut(300);
                            Script.Wait(300);
                            if (Bank != null)
                            {
                                Bank.Remove();
                            }
                            if (DoorAblip != null)
                            {
                                DoorAblip.Remove();
                            }
                            if (DoorBblip != null)
                            {
                                DoorBblip.Remove();
                            }
                            if (DoorCblip != null)
                            {
                                DoorCblip.Remove();
                            }
                            if (DoorDblip != null)
                            {
                                DoorDblip.Remove();
                            }
                            foreach (Ped p in Guards)
                            {
                                if (p != null)
                                {
                                    p.Delete();
                                }
                            }
                            foreach (Ped p in Tellers)
                            {
                                if (p != null)
                                {
                                    p.Delete();
                                }
                            }
                            foreach (Ped p in Civs)
                            {
                                if (p != null)
                                {
                                    p.Delete();
                                }
                            }
                            LockedDoors = false;
                            CivsAreFreakingOut = false;
                            TargetingTime = 0;
                            if (RobberA != null)
                            {
                                RobberA.Delete();
                            }
                            if (Manager != null)
                            {
                                Manager.Delete();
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
                            DisplayHelpTextThisFrame("~y~ Lester ~w~ : Pacific Standard Job #2 Complete");
                            InHeist = false;
                            // The cut is truncated to int before it is added, the same way it is
                            // for the mission screen.
                            Game.Player.Money = Game.Player.Money + (int)PlayerCut;
                            HeadingtoFactory = false;
                            VaultOpen = false;
                            // Writing stage 1 back means the next START begins the chain again
                            // with scouting.
                            HeistStage = 1;
                            Config.SetValue("Pacific_Standard", "HeistStage", HeistStage);
                            Config.Save();
                            UI.Notify("~b~ Heist Complete ~w~");
                            UI.Notify("~b~ Player Cut ~w~ : $" + PlayerCut.ToString("N"));
                            UI.Notify("~b~ Crew Cut ~w~ : $" + TotalCost.ToString("N"));
                        }
                    }
                }
            }
            // If the player dies during a robbery, the same cleanup runs and every robbery phase
            // flag is cleared. HeistStage is left unchanged, so the next START opens the crew menu
            // again.
            if (Game.Player.IsAlive == false)
            {
                if (InHeist)
                {
                    // The alarm is stopped and the player's component 9 restored on the death path
                    // just as on completion.
                    Function.Call(Hash.STOP_SOUND, Alarm_Sound);
                    Function.Call(Hash.SET_PED_COMPONENT_VARIATION, Game.Player.Character, 9, 0, 0, 1);
                    InHeist = false;
                    Game.FadeScreenOut(300);
                    Script.Wait(300);
                    if (Bank != null)
                    {
                        Bank.Remove();
                    }
                    if (DoorAblip != null)
                    {
                        DoorAblip.Remove();
                    }
                    if (DoorBblip != null)
                    {
                        DoorBblip.Remove();
                    }
                    if (DoorCblip != null)
                    {
                        DoorCblip.Remove();
                    }
                    if (DoorDblip != null)
                    {
                        DoorDblip.Remove();
                    }
                    foreach (Ped p in Guards)
                    {
                        if (p != null)
                        {
                            p.Delete();
                        }
                    }
                    foreach (Ped p in Tellers)
                    {
                        if (p != null)
                        {
                            p.Delete();
                        }
                    }
                    foreach (Ped p in Civs)
                    {
                        if (p != null)
                        {
                            p.Delete();
                        }
                    }
                    LockedDoors = false;
                    CivsAreFreakingOut = false;
                    TargetingTime = 0;
                    if (RobberA != null)
                    {
                        RobberA.Delete();
                    }
                    if (Manager != null)
                    {
                        Manager.Delete();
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
                    // Clearing these five flags stops every robbery block from running again.
                    // Otherwise they would act on the deleted peds and blips.
                    placedJammer = false;
                    DefendingCops = false;
                    HeadingtoFactory = false;
                    escapingcops = false;
                    VaultOpen = false;
                    DisplayHelpTextThisFrame("~y~ Lester ~w~ : Pacific Standard Job #2 Failed");
                    // Script.Wait(20000) holds this script for 20 seconds before the failure
                    // notice and the fail screen appear.
                    Script.Wait(20000);
                    UI.Notify("~b~ The Pacific Standard Heist was failed!~w~");
                    MissionScreen MissionScreen = new MissionScreen();
                    // HeistTime is zeroed once the fail screen has reported it.
                    MissionScreen.SetFail("", 0, 0, "you Died!", 0, HeistTime, 3);
                    HeistTime = 0;
                }
            }
            // Stage 3. The first time the player comes within 100 units of the Kuruma, seven armed
            // peds are spawned around it, all facing one random heading. CreateEnemy keeps this to
            // once per stage start.
            if (SecuringVehicle)
            {
                if (Kuruma != null)
                {
                    if (World.GetDistance(Game.Player.Character.Position, Kuruma.Position) < 100f)
                    {
                        if (CreateEnemy == false)
                        {
                            CreateEnemy = true;
                            // Peds left from an earlier attempt are deleted before the new ones
                            // are spawned.
                            foreach (Ped f in Peds)
                            {
                                if (f != null)
                                {
                                    f.Delete();
                                }
                            }
                            Random ran = new Random();
                            // ran.Next(30, 150) gives 30 to 149, and the sign flip makes the
                            // heading -149 to -30.
                            int SpawnPos = ran.Next(30, 150);
                            SpawnPos = SpawnPos * -1;
                            Ped f1 = World.CreatePed(1161072059, new Vector3(-4.746400f, -1063.230000f, 38.000000f), SpawnPos);
                            f1.Weapons.Give(WeaponHash.CarbineRifle, 9999, true, true);
                            Peds.Add(f1);

                            Ped f2 = World.CreatePed(1161072059, new Vector3(-8.222000f, -1056.820000f, 38.000000f), SpawnPos);
                            f2.Weapons.Give(WeaponHash.CarbineRifle, 9999, true, true);
                            Peds.Add(f2);

                            Ped f3 = World.CreatePed(1161072059, new Vector3(-1.344000f, -1076.110000f, 38.000000f), SpawnPos);
                            f3.Weapons.Give(WeaponHash.CarbineRifle, 9999, true, true);
                            Peds.Add(f3);

                            Ped f4 = World.CreatePed(1161072059, new Vector3(-4.532200f, -1075.140000f, 38.000000f), SpawnPos);
                            f4.Weapons.Give(WeaponHash.CarbineRifle, 9999, true, true);
                            Peds.Add(f4);

                            Ped f5 = World.CreatePed(1161072059, new Vector3(-3.559200f, -1070.260000f, 38.000000f), SpawnPos);
                            f5.Weapons.Give(WeaponHash.CarbineRifle, 9999, true, true);
                            Peds.Add(f5);

                            Ped f6 = World.CreatePed(1161072059, new Vector3(-15.012000f, -1070.360000f, 38.000000f), SpawnPos);
                            f6.Weapons.Give(WeaponHash.CarbineRifle, 9999, true, true);
                            Peds.Add(f6);

                            Ped f7 = World.CreatePed(1161072059, new Vector3(-12.981700f, -1064.910000f, 38.000000f), SpawnPos);
                            f7.Weapons.Give(WeaponHash.CarbineRifle, 9999, true, true);
                            Peds.Add(f7);
                        }
                    }
                }
                // Guard behaviour depends on the player's range to the Kuruma. Within 90 units the
                // guards join HATES_PLAYER and hold position. Within 80 units each one gets a red
                // blip once. Within 20 units they attack, and since 20 is inside 90 the
                // stand-still order is given first on the same tick.
                if (Peds.Count > 0)
                {
                    foreach (Ped f in Peds)
                    {
                        if (f != null)
                        {
                            if (Kuruma != null)
                            {
                                if (World.GetDistance(Game.Player.Character.Position, Kuruma.Position) < 90f)
                                {
                                    Ped f2 = f;
                                    int hate = Function.Call<int>(Hash.GET_HASH_KEY, "HATES_PLAYER");
                                    Function.Call(Hash.SET_PED_RELATIONSHIP_GROUP_HASH, f2, hate);
                                    Function.Call(Hash.SET_PED_COMBAT_ATTRIBUTES, f2, 0, 0);
                                    // Blocking non-temporary events stops each ped from reacting
                                    // to its surroundings in place of the task it was given.
                                    Function.Call(Hash.SET_BLOCKING_OF_NON_TEMPORARY_EVENTS, f2, 1);
                                    f2.Task.StandStill(9999);

                                    Function.Call(Hash.SET_PED_KEEP_TASK, f2, true);/*Sets the ped to keep their AI*/
                                }
                                if (World.GetDistance(Game.Player.Character.Position, Kuruma.Position) < 80f)
                                {
                                    // Alpha 254 works as a done marker here, so each guard's blip
                                    // is added only once.
                                    if (f.Alpha != 254)
                                    {
                                        f.Alpha = 254;
                                        Ped PedBlip = f;
                                        PedBlip.AddBlip();
                                        PedBlip.CurrentBlip.Color = BlipColor.Red;
                                    }
                                }
                                // Inside 20 units the fight task replaces the stand-still task on
                                // every tick.
                                if (World.GetDistance(Game.Player.Character.Position, Kuruma.Position) < 20f)
                                {
                                    Ped f2 = f;
                                    int hate = Function.Call<int>(Hash.GET_HASH_KEY, "HATES_PLAYER");
                                    Function.Call(Hash.SET_PED_RELATIONSHIP_GROUP_HASH, f2, hate);
                                    Function.Call(Hash.SET_PED_COMBAT_ATTRIBUTES, f2, 0, 0);
                                    Function.Call(Hash.SET_BLOCKING_OF_NON_TEMPORARY_EVENTS, f2, 1);
                                    f2.Task.FightAgainst(Game.Player.Character);
                                    Function.Call(Hash.SET_PED_KEEP_TASK, f2, true);/*Sets the ped to keep their AI*/
                                }
                            }
                        }
                    }
                }
                // Whichever vehicle the player first sits in as driver becomes the choice. The
                // other vehicle and its blip are removed, and the choice is saved so StartRobbery
                // can spawn that model again at the factory.
                if (Kuruma != null)
                {
                    if (Kuruma.GetPedOnSeat(VehicleSeat.Driver).IsPlayer)
                    {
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
                        DisplayHelpTextThisFrame("~y~ Lester ~w~ : Ok good, you have got the Kuruma, bring it back to the factory for safe keeping ");
                        GotVehicle = true;
                        // The saved strings are exactly the two values StartRobbery compares
                        // against.
                        VehicleChoosen = "KURUMA2";
                        Config.SetValue("Pacific_Standard", "VehicleChoosen", VehicleChoosen);
                        Config.Save();
                    }
                }
                // Same hand-off for the Insurgent, which saves INSURGENT2 and deletes the Kuruma.
                if (Insurgent != null)
                {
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
                        DisplayHelpTextThisFrame("~y~ Lester ~w~ : Ok good, you have got the Insurgent, bring it back to the factory for safe keeping");
                        GotVehicle = true;
                        VehicleChoosen = "INSURGENT2";
                        Config.SetValue("Pacific_Standard", "VehicleChoosen", VehicleChoosen);
                        Config.Save();
                    }
                }
            }
            // Delivering the chosen vehicle within 5 units of FactoryPos with no wanted level
            // removes the guards and both vehicles and saves stage 4. The vehicle itself is
            // deleted here, and StartRobbery spawns a new one from VehicleChoosen.
            if (GotVehicle)
            {
                if (Peds.Count > 0)
                {
                    foreach (Ped f in Peds)
                    {
                        if (f != null)
                        {
                            if (Kuruma != null)
                            {
                                if (World.GetDistance(Game.Player.Character.Position, Kuruma.Position) < 80f)
                                {
                                    if (f.Alpha != 254)
                                    {
                                        f.Alpha = 254;
                                        Ped PedBlip = f;
                                        PedBlip.AddBlip();
                                        PedBlip.CurrentBlip.Color = BlipColor.Red;
                                    }
                                }
                                if (World.GetDistance(Game.Player.Character.Position, Kuruma.Position) < 20f)
                                {
                                    Ped f2 = f;
                                    int hate = Function.Call<int>(Hash.GET_HASH_KEY, "HATES_PLAYER");
                                    Function.Call(Hash.SET_PED_RELATIONSHIP_GROUP_HASH, f2, hate);
                                    Function.Call(Hash.SET_PED_COMBAT_ATTRIBUTES, f2, 0, 0);
                                    Function.Call(Hash.SET_BLOCKING_OF_NON_TEMPORARY_EVENTS, f2, 1);
                                    f2.Task.FightAgainst(Game.Player.Character);
                                    Function.Call(Hash.SET_PED_KEEP_TASK, f2, true);/*Sets the ped to keep their AI*/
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
                // The factory marker is drawn within 100 units, 6 units wide so it is easy to
                // drive into.
                if (World.GetDistance(Game.Player.Character.Position, FactoryPos) < 100f)
                {
                    World.DrawMarker(MarkerType.VerticalCylinder, FactoryPos, Vector3.Zero, Vector3.Zero, new Vector3(6, 6, 2), Color.Red);
                }
                // A wanted level of 1 or more blocks delivery and shows a prompt, so the player
                // has to lose the police first.
                if (World.GetDistance(Game.Player.Character.Position, FactoryPos) < 5f)
                {
                    if (Game.Player.WantedLevel >= 1)
                    {
                        DisplayHelpTextThisFrame("~y~ Lester ~w~ : Lose the cops!");
                    }
                    else
                    {
                        foreach (Ped p in Peds)
                        {
                            if (p != null)
                            {
                                p.Delete();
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
                        DisplayHelpTextThisFrame("~y~ Lester ~w~ : Ok good, we can finaly move on the bank  ~y~|| Mission Complete ||~w~");
                        GotVehicle = false;
                        // Stage 4 is saved, so the next START opens the crew menu.
                        HeistStage = 4;
                        Config.SetValue("Pacific_Standard", "HeistStage", HeistStage);
                        Config.Save();
                    }
                }
            }
            // Stage 2: within 2 units of JammerSpawn the jammer counts as taken, wanted level 3 is
            // set, and the station blip is removed.
            if (SecuringJammer)
            {
                if (World.GetDistance(Game.Player.Character.Position, JammerSpawn) < 20f)
                {
                    World.DrawMarker(MarkerType.VerticalCylinder, JammerSpawn, Vector3.Zero, Vector3.Zero, new Vector3(1, 1, 2), Color.Red);
                }
                if (World.GetDistance(Game.Player.Character.Position, JammerSpawn) < 2f)
                {
                    DisplayHelpTextThisFrame("~y~ Lester ~w~ : Ok good, you have got the Jammer, return to the Factory");
                    SecuringJammer = false;
                    // This wanted level is what makes the return leg require losing the police
                    // before the factory accepts the jammer.
                    Game.Player.WantedLevel = 3;
                    returningtofactory = true;
                    if (Bank != null)
                    {
                        Bank.Remove();
                    }
                }
            }
            // Stage 2 return: the player must reach the factory with no wanted level, and then
            // stage 3 is saved.
            if (returningtofactory)
            {
                if (World.GetDistance(Game.Player.Character.Position, FactoryPos) < 100f)
                {
                    World.DrawMarker(MarkerType.VerticalCylinder, FactoryPos, Vector3.Zero, Vector3.Zero, new Vector3(6, 6, 2), Color.Red);
                }
                if (World.GetDistance(Game.Player.Character.Position, FactoryPos) < 5f)
                {
                    // Standing at the factory while wanted shows the prompt on every tick and does
                    // not end the stage.
                    if (Game.Player.WantedLevel >= 1)
                    {
                        DisplayHelpTextThisFrame("~y~ Lester ~w~ : Lose the cops!");
                    }
                    else
                    {
                        DisplayHelpTextThisFrame("~y~ Lester ~w~ : Ok good, we can get a getaway vehicle now  ~y~|| Mission Complete ||~w~");
                        returningtofactory = false;
                        HeistStage = 3;
                        Config.SetValue("Pacific_Standard", "HeistStage", HeistStage);
                        Config.Save();
                    }
                }
            }
            // Stage 1 return: this check does not look at the wanted level. Reaching the factory
            // deletes the patrol cars and saves stage 2.
            if (headingbacktofactory)
            {
                if (World.GetDistance(Game.Player.Character.Position, FactoryPos) < 100f)
                {
                    World.DrawMarker(MarkerType.VerticalCylinder, FactoryPos, Vector3.Zero, Vector3.Zero, new Vector3(6, 6, 2), Color.Red);
                }
                if (World.GetDistance(Game.Player.Character.Position, FactoryPos) < 5f)
                {
                    if (PatrolCar1 != null)
                    {
                        PatrolCar1.Delete();
                    }
                    if (PatrolCar2 != null)
                    {
                        PatrolCar2.Delete();
                    }
                    if (PatrolCar != null)
                    {
                        PatrolCar.Delete();
                    }
                    // Any patrol car still on its way to the delete point is removed here, so none
                    // remain after stage 1.
                    DisplayHelpTextThisFrame("~y~ Lester ~w~ : Ok good, we can start planning out the heist  ~y~|| Mission Complete ||~w~");
                    headingbacktofactory = false;
                    HeistStage = 2;
                    Config.SetValue("Pacific_Standard", "HeistStage", HeistStage);
                    Config.Save();
                }
            }
            // Each patrol car sets its flag once it is within 20 units of the bank. Only stage 1
            // in SetupHeist clears these flags.
            if (PatrolCarInitiated)
            {
                if (PatrolCar != null)
                {
                    if (World.GetDistance(PatrolCar.Position, BankMarker) < 20f)
                    {
                        AtPosA = true;
                    }
                }
                if (PatrolCar1 != null)
                {
                    if (World.GetDistance(PatrolCar1.Position, BankMarker) < 20f)
                    {
                        AtPosB = true;
                    }
                }
                if (PatrolCar2 != null)
                {
                    if (World.GetDistance(PatrolCar2.Position, BankMarker) < 20f)
                    {
                        AtPosC = true;
                    }
                }
            }
            // Only when all three cars have arrived does scouting end. PatrolCarInitiated keeps
            // the cars from being sent off more than once.
            if (AtPosA == true)
            {
                if (AtPosB == true)
                {
                    if (AtPosC == true)
                    {
                        if (PatrolCarInitiated)
                        {
                            PatrolCarInitiated = false;
                            headingbacktofactory = true;
                            DisplayHelpTextThisFrame("~y~ Lester ~w~ : Looks like the responce time is fairly quick, we are going to need some better gear for this Heist");
                            // Script.Wait holds this script for 8 seconds, so no other part of
                            // OnTick runs until the second message and the cars' departure orders.
                            Script.Wait(8000);
                            DisplayHelpTextThisFrame("~y~ Lester ~w~ : Hmm ok I will start finding away to open that vault, Head back to the Factory when ready");
                            // The cars are set to alpha 254 and sent to a random point within 500
                            // units of PatrolCarDeletePos. The checks below delete each car once
                            // it is within 70 units of that spot.
                            PatrolCar2.Alpha = 254;
                            PatrolCar2.GetPedOnSeat(VehicleSeat.Driver).Task.DriveTo(PatrolCar2, PatrolCarDeletePos.Around(500f), 30f, 80f);
                            PatrolCar1.Alpha = 254;
                            PatrolCar1.GetPedOnSeat(VehicleSeat.Driver).Task.DriveTo(PatrolCar1, PatrolCarDeletePos.Around(500f), 30f, 80f);
                            PatrolCar.Alpha = 254;
                            PatrolCar.GetPedOnSeat(VehicleSeat.Driver).Task.DriveTo(PatrolCar, PatrolCarDeletePos.Around(500f), 30f, 80f);
                        }
                    }
                }
            }
            if (PatrolCar1 != null)
            {
                if (World.GetDistance(PatrolCar1.Position, BankMarker) < 10f)
                {
                    if (PatrolCarInitiated)
                    {
                        if (AtPosA == true)
                        {
                            if (AtPosB == true)
                            {
                                if (AtPosC == true)
                                {
                                    PatrolCar1.Alpha = 254;
                                    PatrolCar1.GetPedOnSeat(VehicleSeat.Driver).Task.DriveTo(PatrolCar1, PatrolCarDeletePos, 30f, 80f);
                                }
                            }
                        }
                    }
                }
                // Deletion depends only on distance, so a car is removed wherever it is coming
                // from once it is near the delete point.
                if(World.GetDistance(PatrolCar1.Position,PatrolCarDeletePos)<70f)
                {
                    PatrolCar1.Delete();
                }
            }
            if (PatrolCar2 != null)
            {
                if (World.GetDistance(PatrolCar2.Position, BankMarker) < 10f)
                {
                    if (PatrolCarInitiated)
                    {
                        if (AtPosA == true)
                        {
                            if (AtPosB == true)
                            {
                                if (AtPosC == true)
                                {
                                    PatrolCar2.Alpha = 254;
                                    PatrolCar2.GetPedOnSeat(VehicleSeat.Driver).Task.DriveTo(PatrolCar2, PatrolCarDeletePos, 30f, 80f);
                                }
                            }
                        }
                    }
                }
                if (World.GetDistance(PatrolCar2.Position, PatrolCarDeletePos) < 70f)
                {
                    PatrolCar2.Delete();
                }
            }
            if (PatrolCar != null)
            {
                if (World.GetDistance(PatrolCar.Position, BankMarker) < 10f)
                {
                    if (PatrolCarInitiated)
                    {
                        if (AtPosA == true)
                        {
                            if (AtPosB == true)
                            {
                                if (AtPosC == true)
                                {
                                    PatrolCar.Alpha = 254;
                                    PatrolCar.GetPedOnSeat(VehicleSeat.Driver).Task.DriveTo(PatrolCar, PatrolCarDeletePos, 30f, 80f);
                                }
                            }
                        }
                    }
                }
                if (World.GetDistance(PatrolCar.Position, PatrolCarDeletePos) < 70f)
                {
                    PatrolCar.Delete();
                }
            }
            // Stage 1 scouting: arriving within 5 units of BankMarker with triggerPatrol set
            // spawns three police cars within 100 units of the player. Each is moved to the
            // nearest street and its driver is sent to the bank. triggerPatrol is cleared, so this
            // happens once per stage start.
            if (World.GetDistance(Game.Player.Character.Position, BankMarker) < 5f)
            {
                if (triggerPatrol)
                {
                    // Each car gets a driver created on its seat, and the driver's task is given
                    // through GetPedOnSeat right after PlaceOnNextStreet.
                    PatrolCar = World.CreateVehicle(VehicleHash.Police3, Game.Player.Character.Position.Around(100));
                    PatrolCar.CreatePedOnSeat(VehicleSeat.Driver, -277325206);
                    PatrolCar.PlaceOnNextStreet();
                    PatrolCar.GetPedOnSeat(VehicleSeat.Driver).Task.DriveTo(PatrolCar, BankMarker, 10, 80, 786468); /*786468 is a driving style*/
                    PatrolCar1 = World.CreateVehicle(VehicleHash.Police3, Game.Player.Character.Position.Around(100));
                    PatrolCar1.CreatePedOnSeat(VehicleSeat.Driver, -277325206);
                    PatrolCar1.PlaceOnNextStreet();
                    PatrolCar1.GetPedOnSeat(VehicleSeat.Driver).Task.DriveTo(PatrolCar1, BankMarker, 10, 80, 786468);

                    PatrolCar2 = World.CreateVehicle(VehicleHash.Police3, Game.Player.Character.Position.Around(100));
                    PatrolCar2.CreatePedOnSeat(VehicleSeat.Driver, -277325206);
                    PatrolCar2.PlaceOnNextStreet();
                    PatrolCar2.GetPedOnSeat(VehicleSeat.Driver).Task.DriveTo(PatrolCar2, BankMarker, 10, 80, 786468);

                    // PatrolCarInitiated lets the arrival checks above start counting cars at the
                    // bank.
                    PatrolCarInitiated = true;
                    triggerPatrol = false;
                    PatrolCar.AddBlip();
                    PatrolCar.CurrentBlip.Sprite = BlipSprite.PoliceCarDot;
                    PatrolCar1.AddBlip();
                    PatrolCar1.CurrentBlip.Sprite = BlipSprite.PoliceCarDot;
                    PatrolCar2.AddBlip();
                    PatrolCar2.CurrentBlip.Sprite = BlipSprite.PoliceCarDot;
                    DisplayHelpTextThisFrame("~y~ Lester ~w~ : Ok looks like it is a Large hit, let see what kind of responce we get from the cops");
                    Script.Wait(8000);
                    DisplayHelpTextThisFrame("~y~ Lester ~w~ : ok we have got incomming patrol cars, reporting to the situation at the bank");
                }
            }
            // The bank marker is drawn only until the patrol cars have been called.
            if (triggerPatrol)
            {
                if (World.GetDistance(Game.Player.Character.Position, BankMarker) < 100f)
                {
                    World.DrawMarker(MarkerType.VerticalCylinder, BankMarker, Vector3.Zero, Vector3.Zero, new Vector3(6, 6, 2), Color.Red);
                }
            }
        }   
        /// <summary>
        /// Reacts to every E key press, in or out of a heist, by issuing the native play-animation
        /// task with the drilling outro clip.
        /// </summary>
        public void OnKeyDown(object sender, KeyEventArgs e)
        {
            if (e.KeyCode == Keys.E)
            {
                Function.Call(Hash.TASK_PLAY_ANIM, 0, "anim@heists@fleeca_bank@drilling", "outro", 1.0f, 0.01f, 100, 0, 0f, true, true, true);
            }
        }
        /// <summary>
        /// Resets and fills the bank for a robbery. In order, it clears the loot, removes the old
        /// door blips and bank peds, spawns five guards, six tellers and sixteen customers, and
        /// deletes the previous crew, manager and vehicles. It then spawns the manager and the
        /// saved getaway vehicle, sets the door flags and bank blip, sets placedJammer, spawns the
        /// crew from the stored skills and sets Waittime from Hackerskill. Only the crew menu's
        /// Start item calls it.
        /// </summary>
        public void StartRobbery()
        {
            Function.Call(Hash.SET_PED_COMPONENT_VARIATION, Game.Player.Character, 9, 6, 0, 1);
            // The loot count starts again here. MaxPay stays 0 until the vault opens.
            CurrentPay = 0;
            MaxPay = 0;
            if (DoorAblip != null)
            {
                DoorAblip.Remove();
            }
            if (DoorBblip != null)
            {
                DoorBblip.Remove();
            }
            if (DoorCblip != null)
            {
                DoorCblip.Remove();
            }
            if (DoorDblip != null)
            {
                DoorDblip.Remove();
            }
            // Peds left from an earlier robbery are deleted before the new ones are added.
            foreach (Ped p in Guards)
            {
                if (p != null)
                {
                    p.Delete();
                }
            }
            foreach (Ped p in Tellers)
            {
                if (p != null)
                {
                    p.Delete();
                }
            }
            foreach (Ped p in Civs)
            {
                if (p != null)
                {
                    p.Delete();
                }
            }
            // Five guards armed with SMGs. They are moved into HATES_PLAYER once the crowd panics.
            Ped SS = World.CreatePed(PedHash.Security01SMM, new Vector3(238.0773f, 218.1296f, 110.00f),-60);
            SS.Weapons.Give(WeaponHash.SMG, 9999, true, true);
            Guards.Add(SS); Ped SS1 = World.CreatePed(PedHash.Security01SMM, new Vector3(246.4415f, 214.1346f, 105f), -20);
            SS1.Weapons.Give(WeaponHash.SMG, 9999, true, true);
            Guards.Add(SS1); Ped SS2 = World.CreatePed(PedHash.Security01SMM, new Vector3(260.1138f, 217.36f, 105f), 77f);
            SS2.Weapons.Give(WeaponHash.SMG, 9999, true, true);
            Guards.Add(SS2);
            Ped SS4 = World.CreatePed(PedHash.Security01SMM, new Vector3(262.64f, 217.6689f, 105.00f), 168f);
            SS4.Weapons.Give(WeaponHash.SMG, 9999, true, true);
            Guards.Add(SS4); Ped SS5 = World.CreatePed(PedHash.Security01SMM, new Vector3(233.8793f, 213.4102f, 105.00f), -55f);
            SS5.Weapons.Give(WeaponHash.SMG, 9999, true, true);
            Guards.Add(SS5);
            // Six tellers along the counter, all facing heading 156.
            Ped Teller = World.CreatePed(664399832, new Vector3(241.8065f, 226.95f, 105.00f), 156f);
            Tellers.Add(Teller);
            Ped Teller2 = World.CreatePed(2120901815, new Vector3(243.52f, 226.2903f, 105.00f), 156f);
            Tellers.Add(Teller2);
            Ped Teller3 = World.CreatePed(826475330, new Vector3(246.935f, 225.0752f, 105.00f), 156f);
            Tellers.Add(Teller3);
            Ped Teller4 = World.CreatePed(-1366884940, new Vector3(248.8194f, 224.4277f, 105.00f), 156f);
            Tellers.Add(Teller4);
            Ped Teller6 = World.CreatePed(-1366884940, new Vector3(252.1874f, 223.2281f, 105.00f), 156f);
            Tellers.Add(Teller6);
            Ped Teller7 = World.CreatePed(-1366884940, new Vector3(253.9612f, 222.5891f, 105.00f), 156f);
            Tellers.Add(Teller7);
            // Sixteen random customers facing -20, lined up in rows at the counter.
            Ped Teller8 = World.CreateRandomPed(new Vector3(253.5543f, 220.6448f, 105.00f));
            Teller8.Heading = -20;
            Civs.Add(Teller8);
            Ped Teller9 = World.CreateRandomPed(new Vector3(253.3319f, 220.0604f, 105.00f));
            Teller9.Heading = -20;
            Civs.Add(Teller9);
            Ped Teller10 = World.CreateRandomPed(new Vector3(251.6954f, 221.3695f, 105.00f));
            Teller10.Heading = -20;
            Civs.Add(Teller10);
            Ped Teller11 = World.CreateRandomPed(new Vector3(248.3533f, 222.6015f, 105.00f));
            Teller11.Heading = -20;
            Civs.Add(Teller11);
            Ped Teller12 = World.CreateRandomPed(new Vector3(248.3533f, 222.1f, 105.00f));
            Teller12.Heading = -20;
            Civs.Add(Teller12);
            Ped Teller13 = World.CreateRandomPed(new Vector3(248.3533f, 221.6f, 105.00f));
            Teller13.Heading = -20;
            Civs.Add(Teller13);
            Ped Teller14 = World.CreateRandomPed(new Vector3(246.6219f, 223.2135f, 105.00f));
            Teller14.Heading = -20;
            Civs.Add(Teller14);
            Ped Teller15 = World.CreateRandomPed(new Vector3(246.6219f, 223.2135f, 105.00f));
            Teller15.Heading = -20;
            Civs.Add(Teller15);
            Ped Teller16 = World.CreateRandomPed(new Vector3(246.6219f, 222.1f, 105.00f));
            Teller16.Heading = -20;
            Civs.Add(Teller16);
            Ped Teller17 = World.CreateRandomPed(new Vector3(243.1322f, 224.2072f, 105.00f));
            Teller17.Heading = -20;
            Civs.Add(Teller17);
            Ped Teller18 = World.CreateRandomPed(new Vector3(243.1322f, 223.1866f, 105.00f));
            Teller18.Heading = -20;
            Civs.Add(Teller18);
            Ped Teller19 = World.CreateRandomPed(new Vector3(241.4443f, 225.1371f, 105.00f));
            Teller19.Heading = -20;
            Civs.Add(Teller19);
            Ped Teller20 = World.CreateRandomPed(new Vector3(241.4443f, 224.1371f, 105.00f));
            Teller20.Heading = -20;
            Civs.Add(Teller20);
            Ped Teller21 = World.CreateRandomPed(new Vector3(241.4443f, 223.1371f, 105.00f));
            Teller21.Heading = -20;
            Civs.Add(Teller21);
            Ped Teller22 = World.CreateRandomPed(new Vector3(241.4443f, 222.1371f, 105.00f));
            Teller22.Heading = -20;
            Civs.Add(Teller22);
            Ped Teller23 = World.CreateRandomPed(new Vector3(241.4443f, 221.1371f, 105.00f));
            Teller23.Heading = -20;
            Civs.Add(Teller23);
            // The door blips are removed a second time before CreatedBlips is reset.
            if (DoorAblip != null)
            {
                DoorAblip.Remove();
            }
            if (DoorBblip != null)
            {
                DoorBblip.Remove();
            }
            if (DoorCblip != null)
            {
                DoorCblip.Remove();
            }
            if (DoorDblip != null)
            {
                DoorDblip.Remove();
            }
            // Resetting CreatedBlips makes the first approach to the bank create the door blips
            // again and lock gates C and D again.
            CreatedBlips = false;
            if (RobberC != null)
            {
                RobberC.Delete();
            }
            if (RobberB != null)
            {
                RobberB.Delete();
            }
            LockedDoors = false;
            CivsAreFreakingOut = false;
            TargetingTime = 0;
            if (RobberA != null)
            {
                RobberA.Delete();
            }
            if (Manager != null)
            {
                Manager.Delete();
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
            LockedDoors = false;
            // VehicleChoosen is read from the ini again, so the vehicle taken in stage 3 decides
            // what spawns.
            VehicleChoosen = Config.GetValue<string>("Pacific_Standard", "VehicleChoosen", VehicleChoosen);
            // The manager must exist before placedJammer is set, because the jammer phase reads
            // his position on its first tick.
            Manager = World.CreatePed(532905404, new Vector3(249.233f, 211.4478f, 110.00f),-14f);/*Gives a ped a manager*/
            Manager.BlockPermanentEvents = true;/*Makes ped Ignore everything*/
            // The Kuruma is created at FactoryPos with heading -90, and its blip is a fixed green
            // blip that the tick handler moves along with it.
            if (VehicleChoosen == "KURUMA2")
            {
                UI.Notify("~y~ Lester ~w~ :  OK it is time to move on the bank, get in the Armoured Kuruma, and place the jammer on the vault door");
                Kuruma = World.CreateVehicle(VehicleHash.Kuruma2, FactoryPos,-90f);
                KurumaBlip = World.CreateBlip(FactoryPos);
                KurumaBlip.Name = "Kuruma";
                KurumaBlip.Color = BlipColor.Green;
                Kuruma.Heading = -90f;
            }
            if (VehicleChoosen == "INSURGENT2")
            {
                UI.Notify("~y~ Lester ~w~ :  OK it is time to move on the bank, get in the insurgent, and place the jammer on the vault door");
                Insurgent = World.CreateVehicle(VehicleHash.Insurgent2, FactoryPos);
                InsurgentBlip = World.CreateBlip(FactoryPos);
                InsurgentBlip.Name = "Insurgent";
                InsurgentBlip.Color = BlipColor.Blue;
                Insurgent.Heading = -90f;
            }
            // Main doors start open and both inner gates locked, and the keycard has not been
            // taken yet.
            DoorALocked = false;
            DoorBLocked = false;
            FoundKeyCard = false;
            DoorCLocked = true;
            DoorDLocked = true;
            GotKeyCard = false;
            HeistMission = 1;
            // A new bank blip with its route shown replaces the one removed above.
            Bank = World.CreateBlip(BankMarker);
            Bank.Sprite = BlipSprite.DollarMission;
            Bank.Name = "Pacific_Standard Bank #2";
            Bank.ShowRoute = true;
            // Setting placedJammer starts the first robbery phase in OnTick.
            placedJammer = true;
            // Each filled slot spawns one crew member next to the factory. Levels 1 to 6 use one
            // model, while level 7 uses the freemode model with a fixed outfit and the ballistic
            // movement sets. The level then sets health, armour and weapon, and whether the ped
            // can ragdoll or suffer critical hits, from 200/400 with an assault rifle up to
            // 1200/1400 with a combat MG Mk2.
            if (RobberAskill != 0)
            {
                if(RobberAskill != 7)RobberA= World.CreatePed(-1067576423, new Vector3(712.6678f, -977.3570f, 24f),168f);
                if (RobberAskill == 7)
                {
                    RobberA = World.CreatePed(PedHash.FreemodeMale01, new Vector3(712.6678f, -977.3570f, 24f), 168f);
                    // The ballistic animation and clip sets are requested before they are applied
                    // to the ped.
                    Function.Call(Hash.REQUEST_ANIM_SET, "ANIM_GROUP_MOVE_BALLISTIC");
                    Function.Call(Hash.REQUEST_ANIM_SET, "MOVE_STRAFE_BALLISTIC");
                    Function.Call(Hash.REQUEST_CLIP_SET, "move_ballistic_2h");
                    Ped ped = RobberA;
                    Function.Call(Hash.SET_PED_COMPONENT_VARIATION, ped, 0, 0, 0, 1);
                    Function.Call(Hash.SET_PED_COMPONENT_VARIATION, ped, 1, 91, 10, 1);
                    Function.Call(Hash.SET_PED_COMPONENT_VARIATION, ped, 2, 0, 0, 1);
                    Function.Call(Hash.SET_PED_COMPONENT_VARIATION, ped, 3, 46, 0, 1);
                    Function.Call(Hash.SET_PED_COMPONENT_VARIATION, ped, 4, 84, 10, 1);
                    Function.Call(Hash.SET_PED_COMPONENT_VARIATION, ped, 5, 0, 0, 1);
                    Function.Call(Hash.SET_PED_COMPONENT_VARIATION, ped, 6, 10, 0, 1);
                    Function.Call(Hash.SET_PED_COMPONENT_VARIATION, ped, 7, 0, 0, 1);
                    Function.Call(Hash.SET_PED_COMPONENT_VARIATION, ped, 8, 97, 10, 1);
                    Function.Call(Hash.SET_PED_COMPONENT_VARIATION, ped, 9, 0, 0, 1);
                    Function.Call(Hash.SET_PED_COMPONENT_VARIATION, ped, 10, 0, 0, 1);
                    Function.Call(Hash.SET_PED_COMPONENT_VARIATION, ped, 11, 186, 10, 1);
                    Function.Call(Hash.SET_PED_COMPONENT_VARIATION, ped, 12, 0, 0, 1);
                    Function.Call(Hash.SET_PED_USING_ACTION_MODE, ped, true, -1, 0);
                    Function.Call(Hash.SET_PED_MOVEMENT_CLIPSET, ped, "ANIM_GROUP_MOVE_BALLISTIC", 5f);/*Sets players moving animations*/
                    Function.Call(Hash.SET_PED_STRAFE_CLIPSET, ped, "MOVE_STRAFE_BALLISTIC");/*Sets Players anims*/
                    Function.Call(Hash.SET_WEAPON_ANIMATION_OVERRIDE, ped, 1429513766);
                }
                // Levels 1 to 3 can ragdoll; from level 4 up they cannot. Health climbs 200, 400,
                // 500, 600, 600, 800, 1200 and armour 400, 400, 600, 600, 800, 1200, 1400 across
                // levels 1 to 7.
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
                    RobberA.Weapons.Give(WeaponHash.CarbineRifleMk2, 9999, true, true);/*Gives Player Weaponm name, ammo, equip now, Force reload even if ped owns one*/
                    RobberA.CanRagdoll = false;
                    RobberA.CanSufferCriticalHits = true;
                }
                // Level 5 gets the combat MG, and levels 6 and 7 the Mk2, which also makes them
                // immune to critical hits.
                if (RobberAskill == 5)
                {
                    RobberA.Health = 600;
                    RobberA.Armor = 800;
                    RobberA.Weapons.Give(WeaponHash.CombatMG, 9999, true, true);/*Gives Player Weaponm name, ammo, equip now, Force reload even if ped owns one*/
                    RobberA.CanRagdoll = false;
                    RobberA.CanSufferCriticalHits = true;
                }
                if (RobberAskill == 6)
                {
                    RobberA.Health = 800;
                    RobberA.Armor = 1200;
                    RobberA.Weapons.Give(WeaponHash.CombatMGMk2, 9999, true, true);/*Gives Player Weaponm name, ammo, equip now, Force reload even if ped owns one*/
                    RobberA.CanRagdoll = false;
                    RobberA.CanSufferCriticalHits = false;/*Makes ped unaffected by critcal hits*/
                }
                if (RobberAskill == 7)
                {
                    RobberA.Health = 1200;
                    RobberA.Armor = 1400;
                    RobberA.Weapons.Give(WeaponHash.CombatMGMk2, 9999, true, true);/*Gives Player Weaponm name, ammo, equip now, Force reload even if ped owns one*/
                    RobberA.CanRagdoll = false;
                    RobberA.CanSufferCriticalHits = false;/*Makes ped unaffected by critcal hits*/
                }
            }
            if (RobberBskill != 0)
            {
                if(RobberBskill != 7)RobberB = World.CreatePed(-1067576423, new Vector3(711.889f, -977.887f, 24f), 168f);
                if (RobberBskill == 7)
                {
                    RobberB = World.CreatePed(PedHash.FreemodeMale01, new Vector3(711.889f, -977.887f, 24f), 168f);
                    Function.Call(Hash.REQUEST_ANIM_SET, "ANIM_GROUP_MOVE_BALLISTIC");
                    Function.Call(Hash.REQUEST_ANIM_SET, "MOVE_STRAFE_BALLISTIC");
                    Function.Call(Hash.REQUEST_CLIP_SET, "move_ballistic_2h");
                    Ped ped = RobberB;
                    Function.Call(Hash.SET_PED_COMPONENT_VARIATION, ped, 0, 0, 0, 1);
                    Function.Call(Hash.SET_PED_COMPONENT_VARIATION, ped, 1, 91, 10, 1);
                    Function.Call(Hash.SET_PED_COMPONENT_VARIATION, ped, 2, 0, 0, 1);
                    Function.Call(Hash.SET_PED_COMPONENT_VARIATION, ped, 3, 46, 0, 1);
                    Function.Call(Hash.SET_PED_COMPONENT_VARIATION, ped, 4, 84, 10, 1);
                    Function.Call(Hash.SET_PED_COMPONENT_VARIATION, ped, 5, 0, 0, 1);
                    Function.Call(Hash.SET_PED_COMPONENT_VARIATION, ped, 6, 10, 0, 1);
                    Function.Call(Hash.SET_PED_COMPONENT_VARIATION, ped, 7, 0, 0, 1);
                    Function.Call(Hash.SET_PED_COMPONENT_VARIATION, ped, 8, 97, 10, 1);
                    Function.Call(Hash.SET_PED_COMPONENT_VARIATION, ped, 9, 0, 0, 1);
                    Function.Call(Hash.SET_PED_COMPONENT_VARIATION, ped, 10, 0, 0, 1);
                    Function.Call(Hash.SET_PED_COMPONENT_VARIATION, ped, 11, 186, 10, 1);
                    Function.Call(Hash.SET_PED_COMPONENT_VARIATION, ped, 12, 0, 0, 1);
                    Function.Call(Hash.SET_PED_USING_ACTION_MODE, ped, true, -1, 0);
                    Function.Call(Hash.SET_PED_MOVEMENT_CLIPSET, ped, "ANIM_GROUP_MOVE_BALLISTIC", 5f);/*Sets players moving animations*/
                    Function.Call(Hash.SET_PED_STRAFE_CLIPSET, ped, "MOVE_STRAFE_BALLISTIC");/*Sets Players anims*/
                    Function.Call(Hash.SET_WEAPON_ANIMATION_OVERRIDE, ped, 1429513766);
                }
                if (RobberBskill == 1)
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
                    RobberB.Weapons.Give(WeaponHash.CarbineRifleMk2, 9999, true, true);/*Gives Player Weaponm name, ammo, equip now, Force reload even if ped owns one*/
                    RobberB.CanRagdoll = false;
                    RobberB.CanSufferCriticalHits = true;
                }
                if (RobberBskill == 5)
                {
                    RobberB.Health = 600;
                    RobberB.Armor = 800;
                    RobberB.Weapons.Give(WeaponHash.CombatMG, 9999, true, true);/*Gives Player Weaponm name, ammo, equip now, Force reload even if ped owns one*/
                    RobberB.CanRagdoll = false;
                    RobberB.CanSufferCriticalHits = true;
                }
                if (RobberBskill == 6)
                {
                    RobberB.Health = 800;
                    RobberB.Armor = 1200;
                    RobberB.Weapons.Give(WeaponHash.CombatMGMk2, 9999, true, true);/*Gives Player Weaponm name, ammo, equip now, Force reload even if ped owns one*/
                    RobberB.CanRagdoll = false;
                    RobberB.CanSufferCriticalHits = false;/*Makes ped unaffected by critcal hits*/
                }
                if (RobberBskill == 7)
                {
                    RobberB.Health = 1200;
                    RobberB.Armor = 1400;
                    RobberB.Weapons.Give(WeaponHash.CombatMGMk2, 9999, true, true);/*Gives Player Weaponm name, ammo, equip now, Force reload even if ped owns one*/
                    RobberB.CanRagdoll = false;
                    RobberB.CanSufferCriticalHits = false;/*Makes ped unaffected by critcal hits*/
                }
            }
            if (RobberCskill != 0)
            {
                if(RobberCskill != 7)RobberC = World.CreatePed(-1067576423, new Vector3(709.845f, -977.909f, 24f), 168f);
                if (RobberCskill == 7)
                {
                    RobberC = World.CreatePed(PedHash.FreemodeMale01, new Vector3(709.845f, -977.909f, 24f), 168f);
                    Function.Call(Hash.REQUEST_ANIM_SET, "ANIM_GROUP_MOVE_BALLISTIC");
                    Function.Call(Hash.REQUEST_ANIM_SET, "MOVE_STRAFE_BALLISTIC");
                    Function.Call(Hash.REQUEST_CLIP_SET, "move_ballistic_2h");
                    Ped ped = RobberC;
                    Function.Call(Hash.SET_PED_COMPONENT_VARIATION, ped, 0, 0, 0, 1);
                    Function.Call(Hash.SET_PED_COMPONENT_VARIATION, ped, 1, 91, 10, 1);
                    Function.Call(Hash.SET_PED_COMPONENT_VARIATION, ped, 2, 0, 0, 1);
                    Function.Call(Hash.SET_PED_COMPONENT_VARIATION, ped, 3, 46, 0, 1);
                    Function.Call(Hash.SET_PED_COMPONENT_VARIATION, ped, 4, 84, 10, 1);
                    Function.Call(Hash.SET_PED_COMPONENT_VARIATION, ped, 5, 0, 0, 1);
                    Function.Call(Hash.SET_PED_COMPONENT_VARIATION, ped, 6, 10, 0, 1);
                    Function.Call(Hash.SET_PED_COMPONENT_VARIATION, ped, 7, 0, 0, 1);
                    Function.Call(Hash.SET_PED_COMPONENT_VARIATION, ped, 8, 97, 10, 1);
                    Function.Call(Hash.SET_PED_COMPONENT_VARIATION, ped, 9, 0, 0, 1);
                    Function.Call(Hash.SET_PED_COMPONENT_VARIATION, ped, 10, 0, 0, 1);
                    Function.Call(Hash.SET_PED_COMPONENT_VARIATION, ped, 11, 186, 10, 1);
                    Function.Call(Hash.SET_PED_COMPONENT_VARIATION, ped, 12, 0, 0, 1);
                    Function.Call(Hash.SET_PED_USING_ACTION_MODE, ped, true, -1, 0);
                    Function.Call(Hash.SET_PED_MOVEMENT_CLIPSET, ped, "ANIM_GROUP_MOVE_BALLISTIC", 5f);/*Sets players moving animations*/
                    Function.Call(Hash.SET_PED_STRAFE_CLIPSET, ped, "MOVE_STRAFE_BALLISTIC");/*Sets Players anims*/
                    Function.Call(Hash.SET_WEAPON_ANIMATION_OVERRIDE, ped, 1429513766);
                }
                if (RobberCskill == 1)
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
                    RobberC.Weapons.Give(WeaponHash.CarbineRifleMk2, 9999, true, true);/*Gives Player Weaponm name, ammo, equip now, Force reload even if ped owns one*/
                    RobberC.CanRagdoll = false;
                    RobberC.CanSufferCriticalHits = true;
                }
                if (RobberCskill == 5)
                {
                    RobberC.Health = 600;
                    RobberC.Armor = 800;
                    RobberC.Weapons.Give(WeaponHash.CombatMG, 9999, true, true);/*Gives Player Weaponm name, ammo, equip now, Force reload even if ped owns one*/
                    RobberC.CanRagdoll = false;
                    RobberC.CanSufferCriticalHits = false;/*Makes ped unaffected by critcal hits*/
                }
                if (RobberCskill == 6)
                {
                    RobberC.Health = 800;
                    RobberC.Armor = 1200;
                    RobberC.Weapons.Give(WeaponHash.CombatMGMk2, 9999, true, true);/*Gives Player Weaponm name, ammo, equip now, Force reload even if ped owns one*/
                    RobberC.CanRagdoll = false;
                    RobberC.CanSufferCriticalHits = false;/*Makes ped unaffected by critcal hits*/
                }
                if (RobberCskill == 7)
                {
                    RobberC.Health = 1200;
                    RobberC.Armor = 1400;
                    RobberC.Weapons.Give(WeaponHash.CombatMGMk2, 9999, true, true);/*Gives Player Weaponm name, ammo, equip now, Force reload even if ped owns one*/
                    RobberC.CanRagdoll = false;
                    RobberC.CanSufferCriticalHits = false;/*Makes ped unaffected by critcal hits*/
                }
            }
            // Each spawned robber joins the player's group with full combat ability and gets a
            // blue Heist Partner blip. After that, OnTick keeps adding them to the group as long
            // as they stay within 50 units.
            if (RobberA != null)
            {
                Ped ped = RobberA;
                PedGroup group = Game.Player.Character.CurrentPedGroup;
                Function.Call(Hash.SET_PED_AS_GROUP_MEMBER, ped, group);
                Function.Call(Hash.SET_PED_COMBAT_ABILITY, ped, 100);
                ped.AddBlip();
                ped.CurrentBlip.Sprite = BlipSprite.Sonar;
                ped.CurrentBlip.Color = BlipColor.Blue;
                ped.CurrentBlip.Name = "Heist Partner";
                RobberA.CanWrithe = false;/*Makes ped unable to flop around in pain*/
            }
            if (RobberB != null)
            {
                Ped ped = RobberB;
                PedGroup group = Game.Player.Character.CurrentPedGroup;
                Function.Call(Hash.SET_PED_AS_GROUP_MEMBER, ped, group);
                Function.Call(Hash.SET_PED_COMBAT_ABILITY, ped, 100);
                ped.AddBlip();
                ped.CurrentBlip.Sprite = BlipSprite.Sonar;
                ped.CurrentBlip.Color = BlipColor.Blue;
                ped.CurrentBlip.Name = "Heist Partner";
                RobberB.CanWrithe = false;/*Makes ped unable to flop around in pain*/
            }
            if (RobberC != null)
            {
                Ped ped = RobberC;
                PedGroup group = Game.Player.Character.CurrentPedGroup;
                Function.Call(Hash.SET_PED_AS_GROUP_MEMBER, ped, group);
                Function.Call(Hash.SET_PED_COMBAT_ABILITY, ped, 100);
                ped.AddBlip();
                ped.CurrentBlip.Sprite = BlipSprite.Sonar;
                ped.CurrentBlip.Color = BlipColor.Blue;
                ped.CurrentBlip.Name = "Heist Partner";
                RobberC.CanWrithe = false;/*Makes ped unable to flop around in pain*/
            }
            // Starting countdown by hacker level: 0 to 5 give 180, 150, 120, 90, 50 and 30. For
            // example, Hackerskill 3 gives 90. These values hold until the jammer is placed, when
            // OnTick assigns Waittime again from its own table.
            if (Hackerskill == 0) Waittime = 180;
            if (Hackerskill == 1) Waittime = 150;
            if (Hackerskill == 2) Waittime = 120;
            if (Hackerskill == 3) Waittime = 90;
            if (Hackerskill == 4) Waittime = 50;
            if (Hackerskill == 5) Waittime = 30;
            TriggerUINotify = true;
        }
        /// <summary>
        /// Runs when the script is disposed. It stops the alarm if it is still playing, releases
        /// its sound ID, restores the player's component 9, and deletes the peds, vehicles and
        /// blips held in the fields and lists.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                // The alarm is stopped only if it is still playing, but its ID is released either
                // way.
                if (!Function.Call<bool>(Hash.HAS_SOUND_FINISHED, Alarm_Sound))
                {
                    Function.Call(Hash.STOP_SOUND, Alarm_Sound);
                }
                Function.Call(Hash.RELEASE_SOUND_ID, Alarm_Sound);
                // Lester and the stage 3 guards are deleted here as well, which the bank cleanup
                // paths do not cover.
                if (Lester != null)
                {
                    Lester.Delete();
                }
                Function.Call(Hash.SET_PED_COMPONENT_VARIATION, Game.Player.Character, 9, 0, 0, 1);
                foreach (Ped p in Peds)
                {
                    if (p != null)
                    {
                        p.Delete();
                    }
                }
                if (PatrolCar1 != null)
                {
                    PatrolCar1.Delete();
                }
                if (PatrolCar2 != null)
                {
                    PatrolCar2.Delete();
                }
                if (PatrolCar != null)
                {
                    PatrolCar.Delete();
                }
                if (DoorAblip != null)
                {
                    DoorAblip.Remove();
                }
                if (DoorBblip != null)
                {
                    DoorBblip.Remove();
                }
                if (DoorCblip != null)
                {
                    DoorCblip.Remove();
                }
                if (DoorDblip != null)
                {
                    DoorDblip.Remove();
                }
                foreach (Ped p in Guards)
                {
                    if (p != null)
                    {
                        p.Delete();
                    }
                }
                foreach (Ped p in Tellers)
                {
                    if (p != null)
                    {
                        p.Delete();
                    }
                }
                foreach (Ped p in Civs)
                {
                    if (p != null)
                    {
                        p.Delete();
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
                LockedDoors = false;
                CivsAreFreakingOut = false;
                TargetingTime = 0;
                if (RobberA != null)
                {
                    RobberA.Delete();
                }
                if (Manager != null)
                {
                    Manager.Delete();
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
        /// Entry point used by the start trigger in OnTick. It only forwards to SetupHeist.
        /// </summary>
        public void START()
        {
            SetupHeist();
        }
        /// <summary>
        /// Arms the mission for the saved HeistStage by spawning what that stage needs and setting
        /// its phase flag. Values other than 1 to 4 match no branch, and nothing happens.
        /// </summary>
        public void SetupHeist()
        {
            // Stage 1 spawns Lester at the factory and adds him to the player's group, points the
            // bank blip at BankMarker, arms the patrol trigger, and clears the arrival flags and
            // old patrol cars so scouting can run again.
            if(HeistStage == 1)
            {
                if (Bank != null)
                {
                    Bank.Remove();
                }
                if (Lester != null)
                {
                    Lester.Delete();
                }
                // Any earlier Lester was deleted just above, so only one escort exists at a time.
                Lester = World.CreatePed(PedHash.LesterCrest, LesterSpawn);
                Ped ped = Lester;
                PedGroup group = Game.Player.Character.CurrentPedGroup;
                Function.Call(Hash.SET_PED_AS_GROUP_MEMBER, ped, group);
                Function.Call(Hash.SET_PED_COMBAT_ABILITY, ped, 100);
                HeistMission = 1;
                Bank = World.CreateBlip(BankMarker);
                Bank.Sprite = BlipSprite.DollarMission;
                Bank.Name = "Pacific_Standard Bank #2";
                Bank.ShowRoute = true;
                // The patrol cars only spawn once the player reaches the bank marker with this
                // flag set.
                triggerPatrol = true;
                TriggerUINotify = true;
                AtPosA = false ;
                AtPosB = false ;
                AtPosC = false ;
                if (PatrolCar1 != null)
                {
                    PatrolCar1.Delete();
                }
                if (PatrolCar2 != null)
                {
                    PatrolCar2.Delete();
                }
                if (PatrolCar != null)
                {
                    PatrolCar.Delete();
                }
                UI.Notify("~y~ Lester ~w~ :  go take a look at the bank, so we now what we are dealing with, and then we can start planning this out");
            }
            // Stage 2 reuses the Bank blip field to mark the jammer at the police station.
            if(HeistStage == 2)
            {
                if (Bank != null)
                {
                    Bank.Remove();
                }
                UI.Notify("~y~ Lester ~w~ :  ok we will need a jammer for the heist, luckely there is one at the police station nearby ");
                HeistMission = 1;
                Bank = World.CreateBlip(JammerSpawn);
                Bank.Sprite = BlipSprite.PoliceStation;
                Bank.Name = "Jammer";
                Bank.ShowRoute = true;
                SecuringJammer = true;
                TriggerUINotify = true;
            }
            // Stage 3 spawns both candidate vehicles again with routed blips, after deleting any
            // left from an earlier attempt.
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
                Kuruma = World.CreateVehicle(VehicleHash.Kuruma2, KurumaSpawn,-111f);
                Insurgent = World.CreateVehicle(VehicleHash.Insurgent2, InsurgentSpawn);
                KurumaBlip = World.CreateBlip(KurumaSpawn);
                KurumaBlip.Name = "Kuruma";
                KurumaBlip.Color = BlipColor.Green;
                InsurgentBlip = World.CreateBlip(InsurgentSpawn);
                InsurgentBlip.Name = "Insurgent";
                InsurgentBlip.Color = BlipColor.Blue;
                SecuringVehicle = true;
                TriggerUINotify = true;
                InsurgentBlip.ShowRoute = true;
                KurumaBlip.ShowRoute = true;
                // Clearing CreateEnemy lets the guards spawn again the next time the player comes
                // near the Kuruma.
                CreateEnemy = false;
            }
            if (HeistStage == 4)
            {
                // Stage 4 only shows the menu. The robbery starts from the crew menu's Start
                // item.
                mainMenu.Visible=true;
            }
        }
    }
}
