/*
 * Runs a multi-stage heist from a single script whose Tick handler does all the work. The
 * constructor builds the NativeUI menus, reads the saved stage from Payday.ini and wires up the
 * crew-pricing menu. Standing on a fixed trigger point reloads that stage and calls START, so
 * SetupHeist can create the blips, peds and flags for that stage. OnTick then checks distances,
 * controls and wanted level against those flags, and each finished stage writes the next
 * HeistStage back to the ini. The last stage opens the crew menu, whose Start item prices the
 * crew, turns menu indices into skills and calls StartRobbery; a countdown, looting, escape and a
 * payout at the factory follow in OnTick.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;

using GTA;
using GTA.Math;
using GTA.Native;

using NativeUI;
using System.Windows.Forms;
using Control = GTA.Control;

namespace ThePayday
{
    /// <summary>
    /// Derives from Script, so the host calls OnTick on every tick. Every mission flag below is
    /// plain instance state that OnTick checks in a fixed order, and several blocks depend on flags
    /// set by blocks earlier in the same tick.
    /// </summary>
    class JewelStoreJob : Script
    {

        /// <summary>
        /// Settings object for Payday.ini. LoadIniFile fills it; stage completions write HeistStage
        /// through it and call Save, and the Start item reads Bank_Location from it.
        /// </summary>
        private ScriptSettings Config;



        /// <summary>
        /// Persisted mission step, read from and written to the VANGELICO section of Payday.ini.
        /// SetupHeist maps it as follows: 1 is scouting the store, 2 is rewiring the transponders,
        /// 3 is delivering the getaway car, and 4 opens the crew menu. Completing the robbery
        /// writes 1 again, so the chain can be replayed.
        /// </summary>
        public int HeistStage = 0;

        public int HeistMission = 1;
        /// <summary>
        /// First menu tree: mainMenu is the root, Heists is its "Start Heist" submenu, and
        /// SetupHeists hangs the Crew Setup submenu under Heists. Stage 4 of SetupHeist makes
        /// mainMenu visible.
        /// </summary>
        MenuPool modMenuPool;
        UIMenu mainMenu;
        UIMenu Heists;

        /// <summary>
        /// Second, separate menu tree. OnTick processes it on every tick alongside the first, but
        /// no items are added to its "Choose Location" submenu here.
        /// </summary>
        MenuPool modMenuPool2;
        UIMenu mainMenu2;
        UIMenu Heists2;

        public bool HasntFailed;

        /// <summary>
        /// Factory spot where the getaway car spawns and the Lester ped waits nearby. Reaching it
        /// ends stage 1 (within 5 m), stage 2 (within 5 m, no wanted level) and the robbery payout
        /// (within 4 m, no wanted level).
        /// </summary>
        public Vector3 FactoryPos = new Vector3(718, -981, 22);
        /// <summary>
        /// Store entrance. OnTick measures against it at several radii: 5 m sets off the scouting
        /// patrol, 3 m starts the robbery countdown, 30 m checks for the scouting outcome, and 200
        /// m decides between holding the wanted level and starting the escape.
        /// </summary>
        public Vector3 BankMarker = new Vector3(-634.214f, -239.491f, 37f);
        public Vector3 FleecaJammerSpawn = new Vector3(455, -987, 25);
        public Vector3 FleecaJammerPos = new Vector3(311.815f, -283.3f, 52f);
        public Vector3 FleecaInsurgentSpawn = new Vector3(-1731.9f, 2838, 33);
        public Vector3 FleecaKurumaSpawn = new Vector3(-13.62394f, -1067.724f, 38);
        public Vector3 FleecaVaultDoor = new Vector3();

        /// <summary>
        /// Security guards that StartRobbery spawns. Aiming at any one of them, shooting, or
        /// grabbing loot while under the pay cap turns all of them hostile. Every cleanup path
        /// deletes them.
        /// </summary>
        public List<Ped> Guards = new List<Ped>();


        public Vector3 PatrolCarDeletePos = new Vector3(-795.047f, -62.4605f, 36f);
        public bool missionCompleteYet;

        /// <summary>
        /// Store blip. StartRobbery and stage 1 create it, and it is also the target that spawned
        /// SWAT peds run to, so the code that spawns them expects it to exist.
        /// </summary>
        public Blip Bank;
        public Blip InsurgentBlip;
        public Vehicle Insurgent;
        public Blip KurumaBlip;
        public Vehicle Kuruma;

        public Vehicle Riot1;
        public Vehicle Riot2;
        public Vehicle Riot3;
        public Vehicle Riot4;
        public int VaultDoorTimer;


        /// <summary>
        /// Set by stage 1 setup. While it is true, OnTick draws a marker at the store within 100 m;
        /// the first tick the player is within 5 m, it is cleared and the patrol spawns.
        /// </summary>
        public bool triggerPatrol;
        public Vehicle PatrolCar;
        /// <summary>
        /// True from the moment the scouting SWAT squad spawns. It enables the 30 m check that ends
        /// scouting, and the headingbacktofactory block clears it the next tick after showing its
        /// one-time message.
        /// </summary>
        public bool PatrolCarInitiated;

        /// <summary>
        /// Set once a scouting SWAT ped reaches the store while the player is close. Stage 1 stays
        /// open until the player reaches the factory, where the value 2 is saved.
        /// </summary>
        public bool headingbacktofactory;
        public bool SecuringJammer;

        public bool returningtofactory;
        public bool SecuringVehicle;
        public bool GotVehicle;
        /// <summary>
        /// Set by StartRobbery. While it is set, InHeist is forced true each tick; reaching the
        /// store within 3 m clears it and starts the countdown, so that start block runs once per
        /// robbery.
        /// </summary>
        public bool placedJammer;

        /// <summary>
        /// Each robber is paired with a skill: 0 means that slot was left as "No AI" and no ped is
        /// spawned, 1 to 7 select a tier in StartRobbery.
        /// </summary>
        public Ped RobberA;
        public int RobberAskill;

        public Ped RobberB;
        public int RobberBskill;

        public Ped RobberC;
        public int RobberCskill;

        /// <summary>
        /// Hacker tier from 0 to 5. It picks the countdown length: 0, 1, 2, 3, 4 and 5 give 100,
        /// 120, 150, 180, 200 and 250 countdown steps.
        /// </summary>
        public int Hackerskill;
        /// <summary>
        /// The default matches the price of a "Poor" hacker, so the CrewCut label is correct before
        /// the player touches the hacker list.
        /// </summary>
        public float HackerCost = 90000;

        /// <summary>
        /// Per-slot team mate prices. Only slots 1 to 3 are ever assigned in this file; TeamAI4Cost
        /// stays 0 but is still added into every sum.
        /// </summary>
        public float TeamAI1Cost = 0;
        public float TeamAI2Cost = 0;
        public float TeamAI3Cost = 0;
        public float TeamAI4Cost = 0;



        /// <summary>
        /// Crew cut deducted from the haul at payout. It is only refreshed by the menu handlers, so
        /// its value is whatever the last list change or Start press computed.
        /// </summary>
        public float TotalCost;

        /// <summary>
        /// MaxPay is drawn when the countdown starts and only switches the help text to its "(MAX)"
        /// form. CurrentPay builds up with each grab and is not capped by it.
        /// </summary>
        public int MaxPay;
        public int CurrentPay;

        /// <summary>
        /// SWAT peds from the scouting patrol and from the alarm. Every spawn pass first deletes
        /// the peds already in the list, and the same list is deleted at the factory, at payout, on
        /// death and in Dispose.
        /// </summary>
        public List<Ped> Peds = new List<Ped>();



        /// <summary>
        /// Keeps the getaway car in Payday_GetawayCar.ini: stage 3 saves the player's current
        /// vehicle through it, and StartRobbery reads the name back and spawns that vehicle.
        /// </summary>
        public SaveCar SaveCar = new SaveCar();
        public string VehicleChoosen;
        public bool WaitingForVaultdoortoOpen;
        /// <summary>
        /// Stage 3 drop-off point for the vehicle the player wants to use as the getaway car.
        /// </summary>
        public Vector3 DeliveryLoc = new Vector3(692.4743f, -1004.749f, 21f);
        /// <summary>
        /// True from StartRobbery until payout or death. It gates the HeistTime count, the guard
        /// aggro checks, the payout and the death cleanup, so dying in stages 1 to 3 triggers none
        /// of that cleanup.
        /// </summary>
        public bool InHeist;
        public bool CreateEnemy;
        public bool LookingForVehicle;
        public Blip DeliveryPoint;

        /// <summary>
        /// Countdown before the alarm, counted in steps of 7 ticks and not in real seconds. For
        /// example, a value of 100 lasts about 700 ticks.
        /// </summary>
        public int Waittime;
        /// <summary>
        /// Turns on the looting loop and the 200 m escape check. It stays true through the escape
        /// and is cleared only at payout or on death.
        /// </summary>
        public bool VaultOpen;

        /// <summary>
        /// True while the alarm countdown runs. It is cleared on the tick the alarm fires, so the
        /// alarm and the SWAT spawn happen once.
        /// </summary>
        public bool DefendingCops;
        /// <summary>
        /// Counts ticks from 0 to 6 inside one countdown step; reaching 7 resets it to 0 and takes
        /// one off Waittime.
        /// </summary>
        public int timer;
        public Vehicle GetawayCar;

        /// <summary>
        /// Set while VaultOpen is true and the player is more than 200 m from the store. Once the
        /// wanted level drops to 0, it hands over to HeadingtoFactory.
        /// </summary>
        public bool escapingcops;

        /// <summary>
        /// HeadingtoFactory leads to the robbery payout. HeadingtoFactory2 ends the transponder
        /// stage once all three transponders are rewired.
        /// </summary>
        public bool HeadingtoFactory;
        public bool HeadingtoFactory2;

        public Vector3 MoneyPosition = new Vector3(312.319f, -288.876f, 53.5f);
        public Vector3 VaultPosition = new Vector3(312.0821f, -283.3166f, 54f);


        /// <summary>
        /// Read from the ini section when Start is chosen, with the current value as the default if
        /// the key is missing.
        /// </summary>
        public int Bank_Location;


        /// <summary>
        /// Blips for the three stage 2 transponders. SetupHeist recreates them, and they are
        /// removed when stage 2 completes or in Dispose.
        /// </summary>
        public Blip TransponderA;
        public Blip TransponderB;
        public Blip TransponderC;
        public bool TransponderOn;

        /// <summary>
        /// Each flag stays true until its transponder is rewired. Once all three are false, the
        /// stage moves on to the factory return.
        /// </summary>
        public bool TaOn;
        public bool TbOn;
        public bool TcOn;


        public Vector3 TransponderALoc = new Vector3(-591.886f, -284.785f, 49.5f);
        public Vector3 TransponderBLoc = new Vector3(-155.599f, -166.271f, 92.5f);
        public Vector3 TransponderCLoc = new Vector3(-764.080f, -189.925f, 47.5f);

        /// <summary>
        /// Number rewired in the current stage 2 run. It sets how high the wanted level is pushed
        /// after each rewire and is reset to 0 when stage 2 starts and when it ends.
        /// </summary>
        public int TranspondersDisabled = 0;

        public bool TriggerUINotify;
        public float OpenAmt = 0.25F;
        public float CloseAmt = -0.25F;
        public int OpenValue = -110;
        public int CloseValue = -179;

        /// <summary>
        /// Four parallel lists that share an index, one entry per jewel case: its position, its
        /// marker size (starts at 0.7 and shrinks with each grab), the grabs still left, and the
        /// starting count. Comparing the last two tells whether a case is being smashed for the
        /// first time.
        /// </summary>
        public List<Vector3> JewelryPos = new List<Vector3>();
        public List<float> JewelMarker = new List<float>();
        public List<float> JewelsAmount = new List<float>();
        public List<float> MaxAmount = new List<float>();


        /// <summary>
        /// The sound id is taken when the field is initialised. It plays the alarm at the store
        /// blip, is stopped at payout and on death, and is released in Dispose.
        /// </summary>
        public int Alarm_Sound = Function.Call<int>(Hash.GET_SOUND_ID);
        /// <summary>
        /// Ticks counted while InHeist is true and the player is alive. It goes to the mission pass
        /// or fail screen and is then reset to 0.
        /// </summary>
        public int HeistTime;
        public int HeistTimer;

        /// <summary>
        /// Follower ped created at stage 1. OnTick keeps it near the player, and it is deleted when
        /// the player reaches the factory at the end of scouting.
        /// </summary>
        public Ped Lester;
        public Vector3 LesterSpawn = new Vector3(721.7867f, -977.5983f, 24f);

        /// <summary>
        /// Order matters here: the menu pools and the Heists submenu must exist before SetupHeists
        /// adds Crew Setup under Heists. Loading the ini first leaves Config set for the handlers
        /// that use it later.
        /// </summary>
        public JewelStoreJob()
        {
            // OnTick does all the mission logic. The KeyDown handler is empty, and input is read
            // through game controls inside OnTick instead.
            this.Tick += OnTick;
            this.KeyDown += OnKeyDown;
            // Asks for the shortest gap between ticks, because markers and the help text only last
            // one frame and have to be drawn again on every tick.
            Interval = 1;
            modMenuPool = new MenuPool();
            mainMenu = new UIMenu("The Payday Heists", "Select an Option");
            modMenuPool.Add(mainMenu);
            Heists = modMenuPool.AddSubMenu(mainMenu, "Start Heist");
            modMenuPool2 = new MenuPool();
            mainMenu2 = new UIMenu("The Payday Heists", "Select an Option");
            modMenuPool2.Add(mainMenu2);
            Heists2 = modMenuPool2.AddSubMenu(mainMenu2, "Choose Location");


            // Reads the saved HeistStage so the first trip to the trigger point resumes the right
            // stage.
            LoadIniFile("scripts//Payday.ini");
            SetupHeists();



          

        }

        /// <summary>
        /// Builds the Crew Setup menu and its two handlers. Changing a list reprices only the slot
        /// that changed, while Start reprices everything, works out the skills and starts the
        /// robbery. Team mate price is 135000 + 135000*i*i/10 for skill index i, using integer
        /// math. For example, Semi-Pro (i=3) gives 135000 + 1215000/10 = 256,500; the hacker uses
        /// the same formula with a base of 90000.
        /// </summary>
        private void SetupHeists()
        {
            // Menu Item In Payday
            UIMenu CrewSetup = modMenuPool.AddSubMenu(Heists, "Crew Setup");
            // Index 0 is "No AI" and index 1 is "AI"; the handlers test Index == 1 for pricing and
            // Index != 0 for spawning.
            List<object> AiSelect = new List<object>();
            AiSelect.Add("No AI");
            AiSelect.Add("AI");

            // Seven tiers, index 0 to 6. Team mates turn this into skill 1 to 7, and the hacker
            // list turns it into Hackerskill 0 to 5.
            List<object> AiSkills = new List<object>();
            AiSkills.Add("Poor");
            AiSkills.Add("Average");
            AiSkills.Add("Moderate");
            AiSkills.Add("Semi-Pro");
            AiSkills.Add("Pro");
            AiSkills.Add("Unbeatable");
            AiSkills.Add("Juggernaut");

            // Hacker level list. It is always priced and has no "No AI" option, so every crew
            // includes a hacker.
            UIMenuListItem ListItem2 = new UIMenuListItem("Hacker Lvl : ", AiSkills, 0);
            CrewSetup.AddItem(ListItem2);
            // Separators are ordinary items. Selecting one does nothing, because the select
            // handler only reacts to Start.
            UIMenuItem Separator = new UIMenuItem("-----------------------------------------------------------");
            CrewSetup.AddItem(Separator);

            UIMenuListItem Teammate1 = new UIMenuListItem("Team Mate 1  : ", AiSelect, 0);
            CrewSetup.AddItem(Teammate1);
            UIMenuListItem Teammate1Skill = new UIMenuListItem("Team Mate 1  Skill : ", AiSkills, 0);
            CrewSetup.AddItem(Teammate1Skill);
            UIMenuItem Separator1 = new UIMenuItem("-----------------------------------------------------------");
            CrewSetup.AddItem(Separator1);

            UIMenuListItem Teammate2 = new UIMenuListItem("Team Mate 2  : ", AiSelect, 0);
            CrewSetup.AddItem(Teammate2);
            UIMenuListItem Teammate2Skill = new UIMenuListItem("Team Mate 2  Skill : ", AiSkills, 0);
            CrewSetup.AddItem(Teammate2Skill);

            UIMenuItem Separator2 = new UIMenuItem("-----------------------------------------------------------");
            CrewSetup.AddItem(Separator2);
            UIMenuListItem Teammate3 = new UIMenuListItem("Team Mate 3  : ", AiSelect, 0);
            CrewSetup.AddItem(Teammate3);
            UIMenuListItem Teammate3Skill = new UIMenuListItem("Team Mate 3  Skill : ", AiSkills, 0);
            CrewSetup.AddItem(Teammate3Skill);
            UIMenuItem Separator3 = new UIMenuItem("-----------------------------------------------------------");
            CrewSetup.AddItem(Separator3);
            // "N" formatting adds group separators and two decimals, so the default 90000 shows as
            // 90,000.00 with an English culture.
            UIMenuItem CrewCut = new UIMenuItem("CrewCut : $" + (HackerCost + TeamAI1Cost + TeamAI2Cost + TeamAI3Cost + TeamAI4Cost).ToString("N"));
            CrewSetup.AddItem(CrewCut);
            UIMenuItem Start = new UIMenuItem("Start");
            CrewSetup.AddItem(Start);

            // A team mate is priced while set to "AI" (index 1). Switching a slot back to "No AI"
            // sets its cost to 0. TotalCost is what the payout later subtracts, so it has to be
            // refreshed here as well as on Start.
            CrewSetup.OnListChange += delegate (UIMenu sender, UIMenuListItem item, int index)
            {
                // Each team mate branch reacts to either of its two lists, because the price
                // depends on both the AI toggle and the skill.
                if (item == Teammate3Skill || item == Teammate3)
                {
                    if (Teammate3.Index == 1)
                    {
                        if (Teammate3Skill.Index != 0)
                        {
                            // Worked case for Juggernaut (i=6): 135000*36 = 4,860,000, divided by
                            // 10 gives 486,000, so the price is 621,000. The else branch gives the
                            // same result as the formula would for i=0.
                            TeamAI3Cost = 135000 + (135000 * Teammate3Skill.Index * Teammate3Skill.Index / 10);
                        }
                        else
                        {
                            TeamAI3Cost = 135000;
                        }
                    }
                    else
                    {
                        TeamAI3Cost = 0;
                    }
                    TotalCost = HackerCost + TeamAI1Cost + TeamAI2Cost + TeamAI3Cost + TeamAI4Cost;
                    CrewCut.Text = "CrewCut : $" + (HackerCost + TeamAI1Cost + TeamAI2Cost + TeamAI3Cost + TeamAI4Cost).ToString("N");
                }
                if (item == Teammate2Skill || item == Teammate2)
                {
                    if (Teammate2.Index == 1)
                    {
                        if (Teammate2Skill.Index != 0)
                        {
                            TeamAI2Cost = 135000 + (135000 * Teammate2Skill.Index * Teammate2Skill.Index / 10);
                        }
                        else
                        {
                            TeamAI2Cost = 135000;
                        }
                    }
                    else
                    {
                        TeamAI2Cost = 0;
                    }
                    TotalCost = HackerCost + TeamAI1Cost + TeamAI2Cost + TeamAI3Cost + TeamAI4Cost;
                    CrewCut.Text = "CrewCut : $" + (HackerCost + TeamAI1Cost + TeamAI2Cost + TeamAI3Cost + TeamAI4Cost).ToString("N");
                }
                if (item == Teammate1Skill || item == Teammate1)
                {
                    if (Teammate1.Index == 1)
                    {
                        if (Teammate1Skill.Index != 0)
                        {
                            TeamAI1Cost = 135000 + (135000 * Teammate1Skill.Index * Teammate1Skill.Index / 10);
                        }
                        else
                        {
                            TeamAI1Cost = 135000;
                        }
                    }
                    else
                    {
                        TeamAI1Cost = 0;
                    }
                    TotalCost = HackerCost + TeamAI1Cost + TeamAI2Cost + TeamAI3Cost + TeamAI4Cost;
                    CrewCut.Text = "CrewCut : $" + (HackerCost + TeamAI1Cost + TeamAI2Cost + TeamAI3Cost + TeamAI4Cost).ToString("N");
                }
                // Hacker pricing has no on/off toggle. For example, Juggernaut (index 6) costs
                // 90000 + 324000 = 414,000, and Unbeatable (index 5) costs 90000 + 225000 =
                // 315,000.
                if (item == ListItem2)
                {
                    if (ListItem2.Index != 0)
                    {
                        HackerCost = 90000 + (90000 * ListItem2.Index * ListItem2.Index / 10);
                    }
                    else
                    {
                        HackerCost = 90000;
                    }
                    TotalCost = HackerCost + TeamAI1Cost + TeamAI2Cost + TeamAI3Cost + TeamAI4Cost;
                    CrewCut.Text = "CrewCut : $" + (HackerCost + TeamAI1Cost + TeamAI2Cost + TeamAI3Cost + TeamAI4Cost).ToString("N");

                }


            };
            // Start recomputes every priced slot from the lists as they stand now, so TotalCost
            // and the label are current even if some lists were never changed.
            CrewSetup.OnItemSelect += delegate (UIMenu sender, UIMenuItem item, int index)
            {
                if (item == Start)
                {
                    // Only slots set to "AI" are repriced here; a slot switched back to "No AI"
                    // keeps the cost last set by the list handler.
                    if (Teammate3.Index == 1)
                    {
                        if (Teammate3.Index == 1)
                        {
                            if (Teammate3Skill.Index != 0)
                            {
                                TeamAI3Cost = 135000 + (135000 * Teammate3Skill.Index * Teammate3Skill.Index / 10);
                            }
                            else
                            {
                                TeamAI3Cost = 135000;
                            }
                        }
                    }
                    if (Teammate2.Index == 1)
                    {
                        if (Teammate2.Index == 1)
                        {
                            if (Teammate2Skill.Index != 0)
                            {
                                TeamAI2Cost = 135000 + (135000 * Teammate2Skill.Index * Teammate2Skill.Index / 10);
                            }
                            else
                            {
                                TeamAI2Cost = 135000;
                            }
                        }
                    }
                    if (Teammate1.Index == 1)
                    {
                        if (Teammate1.Index == 1)
                        {
                            if (Teammate1Skill.Index != 0)
                            {
                                TeamAI1Cost = 135000 + (135000 * Teammate1Skill.Index * Teammate1Skill.Index / 10);
                            }
                            else
                            {
                                TeamAI1Cost = 135000;
                            }
                        }
                    }
                    if (ListItem2.Index != 0)
                    {
                        HackerCost = 90000 + (90000 * ListItem2.Index * ListItem2.Index / 10);
                    }
                    else
                    {
                        HackerCost = 90000;
                    }
                    TotalCost = HackerCost + TeamAI1Cost + TeamAI2Cost + TeamAI3Cost + TeamAI4Cost;
                    CrewCut.Text = "CrewCut : $" + (HackerCost + TeamAI1Cost + TeamAI2Cost + TeamAI3Cost + TeamAI4Cost).ToString("N");

                    if (Teammate1.Index != 0)
                    {

                        // A robber's skill is the list index plus one, giving 1..7. Zero is
                        // reserved for "no robber", and StartRobbery skips spawning that slot. Skill
                        // 7 is the Juggernaut tier with its own model and outfit.
                        RobberAskill = Teammate1Skill.Index + 1;

                    }
                    else
                    {
                        RobberAskill = 0;
                    }
                    if (Teammate2.Index != 0)
                    {
                        RobberBskill = Teammate2Skill.Index + 1;
                    }
                    else
                    {
                        RobberBskill = 0;
                    }
                    if (Teammate3.Index != 0)
                    {
                        RobberCskill = Teammate3Skill.Index + 1;
                    }
                    else
                    {
                        RobberCskill = 0;
                    }
                    // Indices 0 to 5 are used as the hacker skill directly, and index 6 is clamped
                    // to 5. Unbeatable and Juggernaut hackers therefore give the same 250-step
                    // countdown, even though Juggernaut costs more.
                    if (ListItem2.Index != 6)
                        Hackerskill = ListItem2.Index;
                    if (ListItem2.Index == 6)
                        Hackerskill = 5;
                    // Read again each time Start is pressed, so edits to the ini take effect
                    // without restarting the script.
                    Bank_Location = Config.GetValue<int>("VANGELICO", "Bank_Location", Bank_Location);
                    StartRobbery();

                }

            };



        }

        /// <summary>
        /// Sends the text as a single STRING component, so colour tokens such as ~y~ and input
        /// tokens such as ~INPUT_CONTEXT~ inside it are drawn. It has to be called again on every
        /// tick for as long as the message should stay up.
        /// </summary>
        private void DisplayHelpTextThisFrame(string text)
        {
            Function.Call(Hash.BEGIN_TEXT_COMMAND_DISPLAY_HELP, "STRING");
            Function.Call(Hash.ADD_TEXT_COMPONENT_SUBSTRING_PLAYER_NAME, text);
            Function.Call(Hash.END_TEXT_COMMAND_DISPLAY_HELP, 0, 0, 1, -1);
        }
        //============================================================================================
        public void LoadIniFile(string iniName)
        {
            // iniName: folder\\file.ini is a good example, you could also just type in "file.ini", if your file is not in a folder
            try
            {
                // If loading throws, the catch keeps the previous Config and HeistStage and shows
                // a notification, so a failed reload does not reset progress.
                Config = ScriptSettings.Load(iniName); // Load ini file

                // The current field is the fallback value, so a missing key keeps the stage
                // already in memory; at startup that is 0, which SetupHeist treats as no stage.
                HeistStage = Config.GetValue<int>("VANGELICO", "HeistStage", this.HeistStage);

            }
            catch (Exception)
            {
                UI.Notify("~r~Error~w~: Config.ini Failed To Load."); // If it fails to load, notify so the user knows
            }
        }
        /// <summary>
        /// Checks the mission flags one block after another on every tick. The transponder block
        /// can return early, which skips the blocks after it for that tick. The Script.Wait calls
        /// inside pause this whole script, so menus and markers stop updating while they wait.
        /// </summary>
        private void OnTick(object sender, EventArgs e)
        {
            // Without ProcessMenus on every tick, neither menu would be drawn or respond to input.
            if (modMenuPool != null) modMenuPool.ProcessMenus();
            if (modMenuPool2 != null) modMenuPool2.ProcessMenus();



            // Ped more than 50 m away walks back toward the player. Within 50 m it is put back
            // into the player's group on every tick, with the highest combat ability. At exactly
            // 50 m neither branch runs.
            if (Lester != null)
            {
                if (World.GetDistance(Game.Player.Character.Position, Lester.Position) > 50)
                {
                    Lester.Task.GoTo(Game.Player.Character.Position.Around(1));
                }
                if (World.GetDistance(Game.Player.Character.Position, Lester.Position) < 50)
                {
                    Function.Call(Hash.SET_PED_AS_GROUP_MEMBER, Lester, Game.Player.Character.CurrentPedGroup);
                    Function.Call(Hash.SET_PED_COMBAT_ABILITY, Lester, 100);
                }
            }
            // Same follow rule as for the Lester ped, but robbers run instead of walking. Each of
            // the three slots is handled separately and skipped while its ped is null.
            if (RobberA != null)
            {

                if (World.GetDistance(Game.Player.Character.Position, RobberA.Position) > 50)
                {
                    RobberA.Task.RunTo(Game.Player.Character.Position.Around(1));
                }
                if (World.GetDistance(Game.Player.Character.Position, RobberA.Position) < 50)
                {
                    Function.Call(Hash.SET_PED_AS_GROUP_MEMBER, RobberA, Game.Player.Character.CurrentPedGroup);
                    Function.Call(Hash.SET_PED_COMBAT_ABILITY, RobberA, 100);

                }
            }
            if (RobberB != null)
            {

                if (World.GetDistance(Game.Player.Character.Position, RobberB.Position) > 50)
                {
                    RobberB.Task.RunTo(Game.Player.Character.Position.Around(1));
                }
                if (World.GetDistance(Game.Player.Character.Position, RobberB.Position) < 50)
                {
                    Function.Call(Hash.SET_PED_AS_GROUP_MEMBER, RobberB, Game.Player.Character.CurrentPedGroup);
                    Function.Call(Hash.SET_PED_COMBAT_ABILITY, RobberB, 100);

                }
            }
            if (RobberC != null)
            {

                if (World.GetDistance(Game.Player.Character.Position, RobberC.Position) > 50)
                {
                    RobberC.Task.RunTo(Game.Player.Character.Position.Around(1));
                }
                if (World.GetDistance(Game.Player.Character.Position, RobberC.Position) < 50)
                {
                    Function.Call(Hash.SET_PED_AS_GROUP_MEMBER, RobberC, Game.Player.Character.CurrentPedGroup);
                    Function.Call(Hash.SET_PED_COMBAT_ABILITY, RobberC, 100);
                }
            }











            
            // Fixed trigger point. The ini is reloaded first so that the saved stage decides what
            // START does.
            if (World.GetDistance(Game.Player.Character.Position, new Vector3(1200, 1200, 1200)) < 2)
            {
                LoadIniFile("scripts//Payday.ini");
                START();
                GTA.UI.Notify("~b~Starting/Continueing Heist : Jewel Store Job~w~");
            }

            // Everything inside this branch needs a living player; the death cleanup below handles
            // the other case.
            if (Game.Player.IsAlive)
            {
                if (InHeist)
                {
                    HeistTime++;
                }
                if (InHeist)
                {
                    // If the player aims at any guard or shoots, every guard gets the HATES_PLAYER
                    // relationship group and a fight task. The inner loop runs once for each
                    // non-null guard, so the same orders are applied several times in that tick.
                    foreach (Ped Guard in Guards)
                    {
                        if (Guard != null)
                        {

                            if (Game.Player.IsTargetting(Guard))
                            {
                                foreach (Ped Guard2 in Guards)
                                {
                                    if (Guard2 != null)
                                    {
                                        int RelationShip = Function.Call<int>(Hash.GET_HASH_KEY, "HATES_PLAYER");
                                        Function.Call(Hash.SET_PED_RELATIONSHIP_GROUP_HASH, Guard2, RelationShip);
                                        Function.Call(Hash.SET_PED_COMBAT_ATTRIBUTES, Guard2, 0, 0);
                                        // Blocks non-temporary events so the guards keep the fight
                                        // task instead of reacting to other events.
                                        Function.Call(Hash.SET_BLOCKING_OF_NON_TEMPORARY_EVENTS, Guard2, 1);
                                        Guard2.Task.FightAgainst(Game.Player.Character);
                                    }
                                }
                            }
                            if (Game.Player.Character.IsShooting)
                            {
                                foreach (Ped Guard2 in Guards)
                                {
                                    if (Guard2 != null)
                                    {
                                        int RelationShip = Function.Call<int>(Hash.GET_HASH_KEY, "HATES_PLAYER");
                                        Function.Call(Hash.SET_PED_RELATIONSHIP_GROUP_HASH, Guard2, RelationShip);
                                        Function.Call(Hash.SET_PED_COMBAT_ATTRIBUTES, Guard2, 0, 0);
                                        Function.Call(Hash.SET_BLOCKING_OF_NON_TEMPORARY_EVENTS, Guard2, 1);
                                        Guard2.Task.FightAgainst(Game.Player.Character);
                                    }
                                }
                            }

                        }
                    }
                }

                // Waiting for the player to reach the store after StartRobbery. InHeist is forced
                // on here, so guard aggro and HeistTime start even before arrival.
                if (placedJammer)
                {
                    InHeist = true;


                    // Within 3 m the countdown starts. placedJammer is cleared first, so this
                    // start block runs only once.
                    if (World.GetDistance(GTA.Game.Player.Character.Position, BankMarker) < 3f)
                    {

                        placedJammer = false;
                        // Same table as in StartRobbery. It is applied again here so the countdown
                        // always starts from its full length on arrival.
                        if (Hackerskill == 0)
                            Waittime = 100;
                        if (Hackerskill == 1)
                            Waittime = 120;
                        if (Hackerskill == 2)
                            Waittime = 150;
                        if (Hackerskill == 3)
                            Waittime = 180;
                        if (Hackerskill == 4)
                            Waittime = 200;
                        if (Hackerskill == 5)
                            Waittime = 250;
                        GTA.UI.Notify("~y~ Lester ~w~ : Load up as much as you can and then head to the getaway car and escape the cops");
                        DisplayHelpTextThisFrame("~y~ Lester ~w~ : Ok you have got " + Waittime + " seconds, before the Cops Show up!, grab as much loot as you can carry!");
                        VaultOpen = true;
                        DefendingCops = true;
                        var rand = new Random();
                        // Random.Next excludes its upper bound, so the cap lies between 8,750,000
                        // and 14,999,999.
                        MaxPay = rand.Next(8750000, 15000000);
                    }
                }
                if (DefendingCops)
                {
                    // Each warning shows once, on the tick its value is reached (timer is 0 then).
                    if (Waittime == 60 && timer == 0)
                        GTA.UI.Notify("~y~ Lester ~w~ : 60 Second Left!");
                    if (Waittime == 50 && timer == 0)
                        GTA.UI.Notify("~y~ Lester ~w~ : 50 Second Left!");
                    if (Waittime == 40 && timer == 0)
                        GTA.UI.Notify("~y~ Lester ~w~ : 40 Second Left!");
                    if (Waittime == 30 && timer == 0)
                        GTA.UI.Notify("~y~ Lester ~w~ : 30 Second Left!");
                    if (Waittime == 20 && timer == 0)
                        GTA.UI.Notify("~y~ Lester ~w~ : 20 Second Left!");
                    if (Waittime == 10 && timer == 0)
                        GTA.UI.Notify("~y~ Lester ~w~ : 10 Second Left!");
                    // Each Waittime step takes 7 ticks: timer goes 1 through 6, resets to 0 on the
                    // seventh tick, and Waittime drops by one.
                    if (Waittime != 0)
                    {
                        if (timer != 7)
                        {
                            timer++;
                        }
                        if (timer == 7)
                        {
                            timer = 0;
                            Waittime--;
                        }
                    }
                    // Runs once, because DefendingCops is cleared inside. It plays the alarm at
                    // the store blip, forces wanted level 4 within 200 m, and replaces any
                    // leftover SWAT with the alarm squads.
                    if (Waittime == 0)
                    {
                        if (Bank != null)
                        {
                            Function.Call(Hash.PLAY_SOUND_FROM_COORD, Alarm_Sound, "Burglar_Bell", Bank.Position.X, Bank.Position.Y, Bank.Position.Z, "Generic_Alarms", false, 0, 0);
                        }

                        GTA.UI.Notify("~y~ Lester ~w~: The Alarm has been Tripped!, the cops are on their way!");
                        // The inner Waittime test always passes here; the wanted level only
                        // depends on being within 200 m.
                        if (World.GetDistance(GTA.Game.Player.Character.Position, BankMarker) < 200f)
                        {
                            if (Waittime == 0)
                                GTA.Game.Player.WantedLevel = 4;
                        }

                        DefendingCops = false;
                        foreach (Ped peds in Peds)
                        {
                            if (peds != null)
                            {
                                peds.Delete();
                            }
                        }
                        // Two squads of five spawn near two different points around the store and
                        // run to the store blip. Bank must be non-null here, since it is created
                        // in StartRobbery before this stage can start.
                        for (int i = 0; i < 5; i++)
                        {
                            Vector3 bankpos = new Vector3(-584, -326, 34).Around(5);
                            Ped ped1 = World.CreatePed(PedHash.Swat01SMY, bankpos, 24);
                            ped1.Weapons.Give(WeaponHash.CarbineRifle, 9999, true, true);
                            ped1.Task.RunTo(Bank.Position, false);
                            Peds.Add(ped1);
                        }
                        for (int i = 0; i < 5; i++)
                        {
                            Vector3 bankpos = new Vector3(-719.826f, -224.831f, 37.1958f).Around(5);
                            Ped ped1 = World.CreatePed(PedHash.Swat01SMY, bankpos, 24);
                            ped1.Weapons.Give(WeaponHash.CarbineRifle, 9999, true, true);
                            ped1.Task.RunTo(Bank.Position, false);
                            Peds.Add(ped1);
                        }
                    }
                }
                // Looting loop. A case is offered while its marker size is at least 0.1 and it has
                // at least one grab left. Any exception in the loop shows "Error 1" and ends
                // looting for that tick.
                if (VaultOpen)
                {
                    try
                    {
                        for (int i = 0; i < JewelMarker.Count; i++)
                        {
                            Vector3 JewelPos = JewelryPos[i];
                            // The marker usually runs out before the grab count does. It starts at
                            // 0.7 and loses 0.05 to 0.32 per grab, so it drops below 0.1 after as
                            // few as 2 grabs (0.7-0.32-0.32 = 0.06) or about 12 at most, while a
                            // case starts with 12 to 24 grabs.
                            if (JewelMarker[i] >= 0.1f)
                            {

                                if (JewelsAmount[i] >= 1)
                                {


                                    World.DrawMarker(MarkerType.VerticalCylinder, JewelryPos[i], Vector3.Zero, Vector3.Zero, new Vector3(JewelMarker[i], JewelMarker[i], JewelMarker[i]), System.Drawing.Color.Blue);
                                    if (World.GetDistance(Game.Player.Character.Position, JewelryPos[i]) < 2)
                                    {

                                        // The control is read as held, not just pressed. The
                                        // Script.Wait calls in each grab space out repeats, so
                                        // holding the key keeps grabbing about every 0.7 s.
                                        if (GTA.Game.IsControlPressed(2, GTA.Control.Context))
                                        {
                                            var rand = new Random();
                                            // The first grab from a case, when none have been
                                            // taken yet, plays the smash animation; later grabs
                                            // play the grab animation. Both add 75,000 to 224,999
                                            // to CurrentPay.
                                            if (JewelsAmount[i] == MaxAmount[i])
                                            {

                                                CurrentPay = CurrentPay + rand.Next(75000, 225000);
                                                JewelsAmount[i]--;
                                                Script.Wait(200);
                                                Audio.SetAudioFlag("LoadMPData", true);
                                                Audio.PlaySoundFrontend("LOCAL_PLYR_CASH_COUNTER_COMPLETE", "DLC_HEISTS_GENERAL_FRONTEND_SOUNDS");
                                                Audio.SetAudioFlag("LoadMPData", false);
                                                // Moving the player onto the case position lines the
                                                // animation up with the case.
                                                Game.Player.Character.Position = JewelryPos[i];
                                                Game.Player.Character.Task.PlayAnimation("missheist_jewel@first_person", "smash_case_e", 25f, 2500, false, 0);
                                                Script.Wait(500);
                                            }
                                            else if (JewelsAmount[i] < MaxAmount[i])
                                            {
                                                CurrentPay = CurrentPay + rand.Next(75000, 225000);
                                                JewelsAmount[i]--;
                                                Script.Wait(200);
                                                Audio.SetAudioFlag("LoadMPData", true);
                                                Audio.PlaySoundFrontend("LOCAL_PLYR_CASH_COUNTER_COMPLETE", "DLC_HEISTS_GENERAL_FRONTEND_SOUNDS");
                                                Audio.SetAudioFlag("LoadMPData", false);
                                                Game.Player.Character.Position = JewelryPos[i];
                                                Game.Player.Character.Task.PlayAnimation("anim@heists@ornate_bank@grab_cash", "grab", 34f, 2500, false, 0);
                                                Script.Wait(500);
                                            }

                                            // Next(5, 33) gives 5 to 32, so the marker shrinks by
                                            // 0.05 to 0.32 per grab.
                                            float rand_val = rand.Next(5, 33) / 100f;

                                            JewelMarker[i] = JewelMarker[i] - rand_val;
                                            Script.Wait(1);
                                        }

                                        // Only the label changes at the cap; grabs still add money
                                        // after CurrentPay passes MaxPay.
                                        if (CurrentPay <= MaxPay)
                                        {
                                            DisplayHelpTextThisFrame("Press ~INPUT_CONTEXT~ to grab money, Cash Secured : $" + CurrentPay.ToString("N"));
                                        }
                                        if (CurrentPay >= MaxPay)
                                        {
                                            DisplayHelpTextThisFrame("Press ~INPUT_CONTEXT~ to grab money, Cash Secured : $" + CurrentPay.ToString("N") + " (MAX) ");
                                        }
                                        if (World.GetDistance(GTA.Game.Player.Character.Position, BankMarker) < 200f)
                                        {
                                            if (Waittime == 0)
                                                GTA.Game.Player.WantedLevel = 4;
                                        }

                                        // Grabbing while still at or under the cap turns all
                                        // guards hostile, even if the player never aimed at them.
                                        if (GTA.Game.IsControlPressed(2, GTA.Control.Context))
                                        {
                                            if (CurrentPay <= MaxPay)
                                            {
                                                foreach (Ped Guard in Guards)
                                                {
                                                    if (Guard != null)
                                                    {
                                                        int RelationShip = Function.Call<int>(Hash.GET_HASH_KEY, "HATES_PLAYER");
                                                        Function.Call(Hash.SET_PED_RELATIONSHIP_GROUP_HASH, Guard, RelationShip);
                                                        Function.Call(Hash.SET_PED_COMBAT_ATTRIBUTES, Guard, 0, 0);
                                                        Function.Call(Hash.SET_BLOCKING_OF_NON_TEMPORARY_EVENTS, Guard, 1);
                                                        Guard.Task.FightAgainst(Game.Player.Character);
                                                    }
                                                }


                                            }
                                            


                                        }
                                    }
                                }
                            }
                        }

                    }
                    catch (Exception)
                    {
                        // Catches failures such as an index out of step between the four jewel
                        // lists, so one bad case does not crash the tick.
                        GTA.UI.Notify("Error 1");
                    }

                    
                    // Going beyond 200 m starts the escape. escapingcops is set again on every
                    // tick out there, because VaultOpen stays true until payout.
                    if (World.GetDistance(GTA.Game.Player.Character.Position, BankMarker) > 200f)
                    {
                        escapingcops = true;
                        Bank.ShowRoute = false;
                    }
                    else if (World.GetDistance(GTA.Game.Player.Character.Position, BankMarker) < 200f)
                    {
                        if (Waittime == 0)
                            GTA.Game.Player.WantedLevel = 4;
                    }
                }
                // Once the wanted level is 0, the player is sent to the factory. Since
                // escapingcops keeps being set while the player is far from the store, this
                // message appears again on each such tick.
                if (escapingcops)
                {

                    if (Game.Player.WantedLevel == 0)
                    {
                        DisplayHelpTextThisFrame("~y~ Lester ~w~ : go to the factory to get the money");
                        escapingcops = false;
                        HeadingtoFactory = true;
                    }


                }
                // Payout needs InHeist, no wanted level and the player within 4 m of the factory.
                // The marker shows from 100 m.
                if (HeadingtoFactory)
                {
                    if (InHeist)
                    {
                        Bank.ShowRoute = false;
                        if (Game.Player.WantedLevel == 0)
                        {
                            if (World.GetDistance(GTA.Game.Player.Character.Position, FactoryPos) < 100f)
                            {
                                World.DrawMarker(MarkerType.VerticalCylinder, FactoryPos, Vector3.Zero, Vector3.Zero, new Vector3(6f, 6f, 2f), System.Drawing.Color.Red);
                            }
                            if (World.GetDistance(GTA.Game.Player.Character.Position, FactoryPos) < 4f)
                            {
                                Function.Call(Hash.STOP_SOUND, Alarm_Sound);

                                // Undoes the component change StartRobbery made on the player.
                                Function.Call(Hash.SET_PED_COMPONENT_VARIATION, Game.Player.Character, 9, 0, 0, 1);

                                // Starts at 1 for the player and adds one for each robber that
                                // still exists and is alive. For example, with two of the three
                                // robbers alive the count is 3.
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
                                // The crew cut is subtracted from the full haul. For example,
                                // 1,500,000 minus 238,500 (a default hacker plus one Average team
                                // mate) leaves 1,261,500. A haul smaller than the crew cut gives a
                                // negative cut, and the player's money goes down.
                                float PlayerCut = CurrentPay - TotalCost;
                                MissionScreen MissionScreen = new MissionScreen();
                                // Passes the player's cut, the crew cut, the crew count and
                                // HeistTime to MissionScreen.SetPass.
                                MissionScreen.SetPass("", (int)PlayerCut, (int)TotalCost, "The Player has died", CrewAlive, HeistTime, 4);
                                HeistTime = 0;
                                // The fade hides the deletions. The 300 ms waits pause the script
                                // while it fades out and back in.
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
                                if (Bank != null)
                                {
                                    Bank.Remove();

                                }
                                if (GetawayCar != null)
                                {
                                    GetawayCar.Delete();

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
                                if (GetawayCar != null)
                                {
                                    GetawayCar.Delete();
                                }
                                foreach (Ped Guard in Guards)
                                {
                                    if (Guard != null)
                                    {
                                        Guard.Delete();
                                    }
                                }







                                Script.Wait(300);
                                Game.FadeScreenIn(300);
                                foreach (Ped peds in Peds)
                                {
                                    if (peds != null)
                                    {
                                        peds.Delete();
                                    }
                                }
                                if (Bank != null)
                                {
                                    Bank.Remove();
                                }
                                DisplayHelpTextThisFrame("~y~ Lester ~w~ :The Jewel Store Heist Complete");

                                InHeist = false;
                                // PlayerCut is a float and is truncated to an int before it is
                                // added to the player's money.
                                GTA.Game.Player.Money = GTA.Game.Player.Money + (int)PlayerCut;
                                HeadingtoFactory = false;
                                VaultOpen = false;
                                // Saving stage 1 lets the whole chain be replayed from the trigger
                                // point.
                                HeistStage = 1;
                                Config.SetValue<int>("VANGELICO", "HeistStage", this.HeistStage);
                                Config.Save();
                                GTA.UI.Notify("~b~ Heist Complete ~w~");
                                GTA.UI.Notify("~b~ Player Cut ~w~ : $" + PlayerCut.ToString("N"));
                                GTA.UI.Notify("~b~ Crew Cut ~w~ : $" + TotalCost.ToString("N"));



                            }
                        }

                    }
                }



            }

            // Death cleanup only runs during a robbery. Dying in stages 1 to 3 leaves their flags
            // and blips as they were.
            if (Game.Player.IsAlive == false)
            {
                if (InHeist)
                {
                    Function.Call(Hash.STOP_SOUND, Alarm_Sound);

                    // Undoes the component StartRobbery set on the player, as at payout.
                    Function.Call(Hash.SET_PED_COMPONENT_VARIATION, Game.Player.Character, 9, 0, 0, 1);

                    InHeist = false;

                    Game.FadeScreenOut(300);
                    Script.Wait(300);
                    if (RobberA != null)
                    {
                        RobberA.Delete();
                    }
                    if (Bank != null)
                    {
                        Bank.Remove();
                       
                    }
                    if (GetawayCar != null)
                    {
                        GetawayCar.Delete();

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
                    
                    foreach (Ped peds in Peds)
                    {
                        if (peds != null)
                        {
                            peds.Delete();
                        }
                    }
                    foreach (Ped Guard in Guards)
                    {
                        if (Guard != null)
                        {
                            Guard.Delete();
                        }
                    }
                    Script.Wait(300);
                    Game.FadeScreenIn(300);

                    // Clears every robbery phase flag so that nothing in the alive branch resumes
                    // after respawn. HeistStage is not changed, so the saved stage is kept.
                    placedJammer = false;
                    DefendingCops = false;
                    HeadingtoFactory = false;
                    escapingcops = false;
                    VaultOpen = false;

                    DisplayHelpTextThisFrame("~y~ Lester ~w~ : The Jewel Store Heist Failed");
                    // Pauses the whole script for 20 s, so no menus, markers or help text update,
                    // before the fail notice and fail screen appear.
                    Script.Wait(20000);
                    GTA.UI.Notify("~b~ The Jewel Store Heist was failed!~w~");
                    MissionScreen MissionScreen = new MissionScreen();
                    MissionScreen.SetFail("", 0, 0, "you Died!", 0, HeistTime, 4);
                    HeistTime = 0;




                }
            }


            // Stage 3: the player has to drive a vehicle onto the delivery point. The marker shows
            // from 100 m and the prompt within 3 m.
            if (LookingForVehicle)
            {

                if (World.GetDistance(GTA.Game.Player.Character.Position, DeliveryLoc) < 100f)
                {
                    World.DrawMarker(MarkerType.VerticalCylinder, DeliveryLoc, Vector3.Zero, Vector3.Zero, new Vector3(6f, 6f, 2f), System.Drawing.Color.Red);
                    if (World.GetDistance(GTA.Game.Player.Character.Position, DeliveryLoc) < 3f)
                    {

                        // On foot, the player only gets a reminder; the vehicle is saved only
                        // while the player is sitting in one.
                        if (GTA.Game.Player.Character.CurrentVehicle != null)
                        {
                            DisplayHelpTextThisFrame("Press ~INPUT_CONTEXT~ to use this vehicle in the Jewel Store Job");
                            // Just-pressed means a held key saves once, and LookingForVehicle is
                            // cleared right after, so the save is not repeated.
                            if (GTA.Game.IsControlJustPressed(2, Control.Context))
                            {
                                DisplayHelpTextThisFrame("~y~ Lester ~w~ : Ok good, we can finaly move on the Jewel Store  ~y~|| Mission Complete ||~w~");
                                // The current vehicle is written to Payday_GetawayCar.ini.
                                // StartRobbery reads it back from that file to respawn the getaway
                                // car.
                                SaveCar.LoadIniFile("scripts//Payday_GetawayCar.ini");
                                SaveCar.Save();
                                GTA.UI.Notify("~y~ Lester ~w~ : Ok we will use this car in the Jewel Store Job");
                                // Stage 4 is saved, but the crew menu is not opened here; it
                                // appears the next time SetupHeist runs with stage 4.
                                HeistStage = 4;
                                Config.SetValue<int>("VANGELICO", "HeistStage", this.HeistStage);
                                Config.Save();



                                LookingForVehicle = false;
                                if (DeliveryPoint != null)
                                {
                                    DeliveryPoint.Remove();
                                }
                            }
                        }
                        else
                        {
                            DisplayHelpTextThisFrame("~y~ Lester ~w~ : You need a vehicle for the Jewel Store Job, deliver one here");
                        }

                    }

                }
            }

            // Stage 2 transponders. The all-done check comes before the per-transponder checks, so
            // it fires on the tick after the third rewire.
            if (TransponderOn)
            {
                // Clearing TransponderOn makes this hand-off to HeadingtoFactory2 happen once.
                if (!TaOn && !TbOn && !TcOn)
                {

                    HeadingtoFactory2 = true;
                    DisplayHelpTextThisFrame("~y~ Lester ~w~ : Head back to the factory and we can organise a getaway car");
                    TransponderOn = false;
                }

                // Within 3 m, holding the context control rewires the transponder once, because
                // TaOn is cleared straight away. The marker is drawn within 100 m.
                if (TaOn)
                {
                    if (World.GetDistance(GTA.Game.Player.Character.Position, TransponderALoc) < 3f)
                    {
                        DisplayHelpTextThisFrame("Press ~INPUT_CONTEXT~ to rewire the Transponder");
                        if (GTA.Game.IsControlPressed(2, GTA.Control.Context))
                        {
                            TaOn = false;
                            GTA.UI.Notify("~y~ Lester ~w~ : Good Another Transponder rewired");
                            TranspondersDisabled = TranspondersDisabled + 1;
                            // Each rewire pushes the wanted level up to at least the next step,
                            // then returns early and ends the tick. For example: first rewire at
                            // wanted 0 gives 2; second at 2 gives 3; third at 3 gives 4. A level
                            // already above the target is left as it is.
                            if (TranspondersDisabled <= 1)
                            {
                                if (Game.Player.WantedLevel <= 1)
                                {
                                    Game.Player.WantedLevel = 2;
                                    return;
                                }
                            }
                            if (TranspondersDisabled <= 2)
                            {
                                if (Game.Player.WantedLevel <= 2)
                                {
                                    Game.Player.WantedLevel = 3;
                                    return;
                                }
                            }
                            if (TranspondersDisabled <= 3)
                            {
                                if (Game.Player.WantedLevel <= 3)
                                {
                                    Game.Player.WantedLevel = 4;
                                    return;
                                }
                            }

                        }
                    }
                    if (World.GetDistance(GTA.Game.Player.Character.Position, TransponderALoc) < 100f)
                    {
                        World.DrawMarker(MarkerType.VerticalCylinder, TransponderALoc, Vector3.Zero, Vector3.Zero, new Vector3(1f, 1f, 1f), System.Drawing.Color.Red);
                    }
                }
                // Same rewire and wanted-level steps as transponder A, at the second location.
                if (TbOn)
                {
                    if (World.GetDistance(GTA.Game.Player.Character.Position, TransponderBLoc) < 3f)
                    {
                        DisplayHelpTextThisFrame("Press ~INPUT_CONTEXT~ to rewire the Transponder");
                        if (GTA.Game.IsControlPressed(2, GTA.Control.Context))
                        {
                            TbOn = false;
                            GTA.UI.Notify("~y~ Lester ~w~ : Good Another Transponder rewired");
                            TranspondersDisabled = TranspondersDisabled + 1;
                            if (TranspondersDisabled <= 1)
                            {
                                if (Game.Player.WantedLevel <= 1)
                                {
                                    Game.Player.WantedLevel = 2;
                                    return;
                                }
                            }
                            if (TranspondersDisabled <= 2)
                            {
                                if (Game.Player.WantedLevel <= 2)
                                {
                                    Game.Player.WantedLevel = 3;
                                    return;
                                }
                            }
                            if (TranspondersDisabled <= 3)
                            {
                                if (Game.Player.WantedLevel <= 3)
                                {
                                    Game.Player.WantedLevel = 4;
                                    return;
                                }
                            }

                        }
                    }
                    if (World.GetDistance(GTA.Game.Player.Character.Position, TransponderBLoc) < 100f)
                    {
                        World.DrawMarker(MarkerType.VerticalCylinder, TransponderBLoc, Vector3.Zero, Vector3.Zero, new Vector3(1f, 1f, 1f), System.Drawing.Color.Red);
                    }
                }
                // Same rewire and wanted-level steps as transponder A, at the third location.
                if (TcOn)
                {
                    if (World.GetDistance(GTA.Game.Player.Character.Position, TransponderCLoc) < 3f)
                    {
                        DisplayHelpTextThisFrame("Press ~INPUT_CONTEXT~ to rewire the Transponder");
                        if (GTA.Game.IsControlPressed(2, GTA.Control.Context))
                        {
                            TcOn = false;
                            GTA.UI.Notify("~y~ Lester ~w~ : Good Another Transponder rewired");
                            TranspondersDisabled = TranspondersDisabled + 1;
                            if (TranspondersDisabled <= 1)
                            {
                                if (Game.Player.WantedLevel <= 1)
                                {
                                    Game.Player.WantedLevel = 2;
                                    return;
                                }
                            }
                            if (TranspondersDisabled <= 2)
                            {
                                if (Game.Player.WantedLevel <= 2)
                                {
                                    Game.Player.WantedLevel = 3;
                                    return;
                                }
                            }
                            if (TranspondersDisabled <= 3)
                            {
                                if (Game.Player.WantedLevel <= 3)
                                {
                                    Game.Player.WantedLevel = 4;
                                    return;
                                }
                            }

                        }
                    }
                    if (World.GetDistance(GTA.Game.Player.Character.Position, TransponderCLoc) < 100f)
                    {
                        World.DrawMarker(MarkerType.VerticalCylinder, TransponderCLoc, Vector3.Zero, Vector3.Zero, new Vector3(1f, 1f, 1f), System.Drawing.Color.Red);
                    }
                }
            }

            // End of stage 2: the player must lose the cops before reaching the factory. Until
            // then the help text tells them to.
            if (HeadingtoFactory2)
            {
                if (World.GetDistance(GTA.Game.Player.Character.Position, FactoryPos) < 100f)
                {
                    World.DrawMarker(MarkerType.VerticalCylinder, FactoryPos, Vector3.Zero, Vector3.Zero, new Vector3(6f, 6f, 2f), System.Drawing.Color.Red);
                }
                if (World.GetDistance(GTA.Game.Player.Character.Position, FactoryPos) < 5f)
                {
                    if (Game.Player.WantedLevel == 0)
                    {
                        TranspondersDisabled = 0;
                        TransponderOn = false;
                        HeadingtoFactory2 = false;
                        DisplayHelpTextThisFrame("~y~ Lester ~w~ :Ok good, 3 transponders rewired, the cops will be delayed  ~y~|| Mission Complete ||~w~");
                        headingbacktofactory = false;
                        // Saving 3 means the next trigger visit starts the getaway-car delivery.
                        HeistStage = 3;
                        Config.SetValue<int>("VANGELICO", "HeistStage", this.HeistStage);
                        Config.Save();
                        if (TransponderC != null)
                        {
                            TransponderC.Remove();
                        }
                        if (TransponderB != null)
                        {
                            TransponderB.Remove();

                        }
                        if (TransponderA != null)
                        {
                            TransponderA.Remove();

                        }




                    }
                    else
                    {
                        DisplayHelpTextThisFrame("~y~ Lester ~w~ : Lose the cops!");
                    }

                }
            }
            // End of stage 1. On the first tick it shows the response-time message once by
            // clearing PatrolCarInitiated, which also turns off the 30 m check further down.
            if (headingbacktofactory)
            {
                if (PatrolCarInitiated)
                {
                    DisplayHelpTextThisFrame("~y~ Lester ~w~ :ok not bad of a responce time, head back to the factory");
                    PatrolCarInitiated = false;
                }
                if (World.GetDistance(GTA.Game.Player.Character.Position, FactoryPos) < 100f)
                {
                    World.DrawMarker(MarkerType.VerticalCylinder, FactoryPos, Vector3.Zero, Vector3.Zero, new Vector3(6f, 6f, 2f), System.Drawing.Color.Red);
                }
                // The Lester ped, the patrol SWAT and any patrol car are removed before stage 2 is
                // saved.
                if (World.GetDistance(GTA.Game.Player.Character.Position, FactoryPos) < 5f)
                {
                    if (Lester != null)
                    {
                        Lester.Delete();
                    }
                    foreach (Ped peds in Peds)
                    {
                        if (peds != null)
                        {
                            peds.Delete();
                        }
                    }
                    if (PatrolCar != null)
                    {
                        PatrolCar.Delete();
                    }

                    DisplayHelpTextThisFrame("~y~ Lester ~w~ :Ok good, we can start planning out the heist  ~y~|| Mission Complete ||~w~");
                    headingbacktofactory = false;
                    HeistStage = 2;
                    Config.SetValue<int>("VANGELICO", "HeistStage", this.HeistStage);
                    Config.Save();
                }
            }






            // Scouting result: with the player within 30 m of the store, the first patrol SWAT ped
            // within 5 m of it ends the watch. Every patrol ped then wanders within 50 m and the
            // store blip is removed.
            if (World.GetDistance(GTA.Game.Player.Character.Position, BankMarker) < 30f)
            {
                if (PatrolCarInitiated)
                {
                    foreach (Ped peds in Peds)
                    {
                        if (peds != null)
                        {
                            // The inner loop handles all peds in the list, not just the one that
                            // arrived. It runs again for each ped inside 5 m until
                            // headingbacktofactory clears PatrolCarInitiated on the next tick.
                            if (World.GetDistance(peds.Position, BankMarker) < 5)
                            {
                                foreach (Ped guards in Peds)
                                {
                                    if (guards != null)
                                    {
                                        headingbacktofactory = true;
                                        guards.Task.WanderAround(guards.Position, 50);
                                        if (Bank != null)
                                        {
                                            Bank.Remove();

                                        }
                                    }
                                }


                            }
                        }
                    }
                }
            }




            // Stage 1 patrol trigger at 5 m. triggerPatrol is cleared straight away, so the squad
            // spawns once.
            if (World.GetDistance(GTA.Game.Player.Character.Position, BankMarker) < 5f)
            {
                if (triggerPatrol)
                {
                    // Setting PatrolCarInitiated here turns on the 30 m arrival check above from
                    // the next tick on.
                    PatrolCarInitiated = true;
                    triggerPatrol = false;
                    // Removes any SWAT left from an earlier run before the new squad spawns, so
                    // the arrival check only sees this squad.
                    foreach (Ped peds in Peds)
                    {
                        if (peds != null)
                        {
                            peds.Delete();
                        }
                    }
                    // Seven SWAT peds with carbine rifles appear within 5 m of a fixed point and
                    // run to the store blip.
                    for (int i = 0; i < 7; i++)
                    {
                        Vector3 bankpos = new Vector3(-584, -326, 34).Around(5);
                        Ped ped1 = World.CreatePed(PedHash.Swat01SMY, bankpos, 24);
                        ped1.Weapons.Give(WeaponHash.CarbineRifle, 9999, true, true);
                        // Bank is created in SetupHeist for stage 1 before triggerPatrol is set,
                        // so it exists here.
                        ped1.Task.RunTo(Bank.Position, false);
                        Peds.Add(ped1);

                    }




                    DisplayHelpTextThisFrame("~y~ Lester~w~ : Ok looks like it is a small hit, let see what kind of responce we get from the cops");
                }
            }
            // Guides the player to the store while the patrol trigger is armed.
            if (triggerPatrol)
            {
                if (World.GetDistance(GTA.Game.Player.Character.Position, BankMarker) < 100f)
                {
                    World.DrawMarker(MarkerType.VerticalCylinder, BankMarker, Vector3.Zero, Vector3.Zero, new Vector3(6f, 6f, 2f), System.Drawing.Color.Red);
                }
            }
        }




        /// <summary>
        /// Registered in the constructor but empty; every control is read by polling inside OnTick.
        /// </summary>
        public void OnKeyDown(object sender, KeyEventArgs e)
        {

        }


        /// <summary>
        /// Starts the robbery. It clears leftovers from an earlier run, spawns the saved getaway
        /// car, puts the store blip on the map and sets placedJammer. It then spawns the crew from
        /// the robber skills, spawns the guards and rebuilds the jewel cases. The menu handler must
        /// set the skill fields before calling it.
        /// </summary>
        public void StartRobbery()
        {
            
            // Changes component 9 on the player for the robbery; payout, death and Dispose set it
            // back to 0.
            Function.Call(Hash.SET_PED_COMPONENT_VARIATION, Game.Player.Character, 9, 6, 0, 1);
            // Deletes guards and robbers from a previous run so repeating Start does not stack
            // duplicates.
            foreach (Ped Guard in Guards)
            {
                if (Guard != null)
                {
                    Guard.Delete();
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
            TriggerUINotify = true;
            if (Bank != null)
            {
                Bank.Remove();

            }
            if (GetawayCar != null)
            {
                GetawayCar.Delete();

            }
            // Get getaway Car
            try
            {



                // The vehicle name comes from the ini that stage 3 wrote. If loading, spawning or
                // blip setup throws, the catch shows a notice and setup continues without a
                // getaway car.
                SaveCar.LoadIniFile("scripts//Payday_GetawayCar.ini");
                VehicleChoosen = SaveCar.VehicleName;


                // Spawns the saved model at the factory, facing -90 degrees, using the stored name
                // directly as the model.
                GetawayCar = World.CreateVehicle(VehicleChoosen, FactoryPos, -90f);
                // Passes the newly spawned vehicle to SaveCar.Load after the model has been
                // created from the saved name.
                SaveCar.Load(GetawayCar);
                GetawayCar.AddBlip();
                GetawayCar.CurrentBlip.Sprite = BlipSprite.GetawayCar;
                GetawayCar.CurrentBlip.Color = BlipColor.Yellow;
                GetawayCar.CurrentBlip.Name = "Getaway Car";
            }
            catch
            {
                GTA.UI.Notify("~r~ Error ~w~ : Could not spawn in vehicle, please check ini for incorrect name");
            }
            HeistMission = 1;
            // Store blip with a route. Later code uses its position as the target for alarm SWAT
            // and turns the route off during the escape.
            Bank = World.CreateBlip(BankMarker);
            Bank.Sprite = (BlipSprite)617;
            Bank.Name = "Vangelico Jewel Store";
            Bank.ShowRoute = true;
            // Arms the arrival check in OnTick; the countdown does not start until the player is
            // within 3 m of the store.
            placedJammer = true;



            //============================================================================================================
            // Team
            //============================================================================================================


            if (RobberAskill != 0)
            {
                // Skills 1 to 6 use the standard robber model. Skill 7 uses the freemode model,
                // dressed component by component, with its own movement and strafe clipsets.
                if (RobberAskill != 7)
                    RobberA = World.CreatePed(PedHash.Robber01SMY, new Vector3(712.6678f, -977.357f, 24), 168f);
                if (RobberAskill == 7)
                {
                    RobberA = World.CreatePed(PedHash.FreemodeMale01, new Vector3(712.6678f, -977.357f, 24), 168f);

                    // Requests the movement sets that the clipset calls further down use for this
                    // ped.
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
                    Function.Call(Hash.SET_PED_MOVEMENT_CLIPSET, ped, "ANIM_GROUP_MOVE_BALLISTIC", 5f);
                    Function.Call(Hash.SET_PED_STRAFE_CLIPSET, ped, "MOVE_STRAFE_BALLISTIC");
                    Function.Call(Hash.SET_WEAPON_ANIMATION_OVERRIDE, ped, 1429513766);
                }


                // Tier table, the same for every slot: skill 1 has 200 health, 400 armor and an
                // assault rifle; each tier after that adds health, armor or a heavier weapon.
                // Ragdoll is turned off from skill 4 on, and critical hits from skill 6 on. Skill
                // 7 has 1200 health and 1400 armor.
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
            // Second slot, the same tiers as the first, spawned a little to the side of it.
            if (RobberBskill != 0)
            {
                if (RobberBskill != 7)
                    RobberB = World.CreatePed(PedHash.Robber01SMY, new Vector3(711.889f, -977.887f, 24), 168f);
                if (RobberBskill == 7)
                {
                    RobberB = World.CreatePed(PedHash.FreemodeMale01, new Vector3(711.889f, -977.887f, 24), 168f);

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
                    Function.Call(Hash.SET_PED_MOVEMENT_CLIPSET, ped, "ANIM_GROUP_MOVE_BALLISTIC", 5f);
                    Function.Call(Hash.SET_PED_STRAFE_CLIPSET, ped, "MOVE_STRAFE_BALLISTIC");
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
            // Third slot, the same tiers and outfit logic, spawned next to the other two.
            if (RobberCskill != 0)
            {
                if (RobberCskill != 7)
                    RobberC = World.CreatePed(PedHash.Robber01SMY, new Vector3(709.845f, -977.909f, 24), 168f);
                if (RobberCskill == 7)
                {
                    RobberC = World.CreatePed(PedHash.FreemodeMale01, new Vector3(709.845f, -977.909f, 24), 168f);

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
                    Function.Call(Hash.SET_PED_MOVEMENT_CLIPSET, ped, "ANIM_GROUP_MOVE_BALLISTIC", 5f);
                    Function.Call(Hash.SET_PED_STRAFE_CLIPSET, ped, "MOVE_STRAFE_BALLISTIC");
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



            //============================================================================================================
            // Guards
            //============================================================================================================

            var guard = World.CreatePed(GTA.Native.PedHash.Security01SMM, new Vector3(-633.4907f, -334.9913f, 37f), 122f);
            // Six security guards, each with an SMG, are added to Guards. Being in that list is
            // what makes them turn hostile and get deleted by every cleanup path.
            guard.Weapons.Give(WeaponHash.SMG, 9999, true, true);
            Guards.Add(guard);

            var guard6 = World.CreatePed(GTA.Native.PedHash.Security01SMM, new Vector3(-629.677f, -240.2413f, 37f), 125f);
            guard6.Weapons.Give(WeaponHash.SMG, 9999, true, true);
            Guards.Add(guard6);
            var guard7 = World.CreatePed(GTA.Native.PedHash.Security01SMM, new Vector3(-627.7801f, -225.8797f, 37f), -102f);
            guard7.Weapons.Give(WeaponHash.SMG, 9999, true, true);
            Guards.Add(guard7);
            var guard8 = World.CreatePed(GTA.Native.PedHash.Security01SMM, new Vector3(-616.4749f, -235.6701f, 37f), 80f);
            guard8.Weapons.Give(WeaponHash.SMG, 9999, true, true);
            Guards.Add(guard8);
            var guard9 = World.CreatePed(GTA.Native.PedHash.Security01SMM, new Vector3(-617.3096f, -227.2119f, 37f), 125f);
            guard9.Weapons.Give(WeaponHash.SMG, 9999, true, true);
            Guards.Add(guard9);
            var guard10 = World.CreatePed(GTA.Native.PedHash.Security01SMM, new Vector3(-629.6724f, -228.7469f, 37f), -147f);
            guard10.Weapons.Give(WeaponHash.SMG, 9999, true, true);
            Guards.Add(guard10);

            // This ped uses a raw model number and is not added to Guards, so the aggro loops and
            // the cleanup loops never touch it. It is also marked non-persistent.
            var guard11 = World.CreatePed(new Model(1145088004), new Vector3(-623.108f, -229.971f, 37f), 120f);
            guard11.IsPersistent = false;

            // Each spawned robber joins the player's group with a blue partner blip. CanWrithe is
            // turned off so it does not lie writhing on the ground when hurt.
            if (RobberA != null)
            {
                Ped ped = RobberA;
                PedGroup group = GTA.Game.Player.Character.CurrentPedGroup;
                Function.Call(Hash.SET_PED_AS_GROUP_MEMBER, ped, group);
                Function.Call(Hash.SET_PED_COMBAT_ABILITY, ped, 100);
                ped.AddBlip();
                ped.CurrentBlip.Sprite = (BlipSprite)270;
                ped.CurrentBlip.Color = BlipColor.Blue;
                ped.CurrentBlip.Name = "Heist Partner";
                RobberA.CanWrithe = false;
            }
            if (RobberB != null)
            {
                Ped ped = RobberB;
                PedGroup group = GTA.Game.Player.Character.CurrentPedGroup;
                Function.Call(Hash.SET_PED_AS_GROUP_MEMBER, ped, group);
                Function.Call(Hash.SET_PED_COMBAT_ABILITY, ped, 100);
                ped.AddBlip();
                ped.CurrentBlip.Sprite = (BlipSprite)270;
                ped.CurrentBlip.Color = BlipColor.Blue;
                ped.CurrentBlip.Name = "Heist Partner";
                RobberB.CanWrithe = false;
            }
            if (RobberC != null)
            {
                Ped ped = RobberC;
                PedGroup group = GTA.Game.Player.Character.CurrentPedGroup;
                Function.Call(Hash.SET_PED_AS_GROUP_MEMBER, ped, group);
                Function.Call(Hash.SET_PED_COMBAT_ABILITY, ped, 100);
                ped.AddBlip();
                ped.CurrentBlip.Sprite = (BlipSprite)270;
                ped.CurrentBlip.Color = BlipColor.Blue;
                ped.CurrentBlip.Name = "Heist Partner";
                RobberC.CanWrithe = false;
            }

            // Presets the countdown from the hacker tier. The arrival block sets it again with the
            // same table.
            if (Hackerskill == 0)
                Waittime = 100;
            if (Hackerskill == 1)
                Waittime = 120;
            if (Hackerskill == 2)
                Waittime = 150;
            if (Hackerskill == 3)
                Waittime = 180;
            if (Hackerskill == 4)
                Waittime = 200;
            if (Hackerskill == 5)
                Waittime = 250;

            //============================================================================================================
            // Jewel Locations
            //============================================================================================================


            if (JewelryPos.Count > 0)
            {
                // The four lists are cleared together so that their indices stay in step when a
                // new robbery rebuilds them.
                JewelryPos.Clear();
                JewelMarker.Clear();
                JewelsAmount.Clear();
                MaxAmount.Clear();
            }

            // Fourteen cases in all. Their order here gives their index in all four lists.
            JewelryPos.Add(new Vector3(-626.769f, -235.702f, 37.2f));
            JewelryPos.Add(new Vector3(-625.706f, -234.791f, 37.2f));
            JewelryPos.Add(new Vector3(-627.191f, -232.79f, 37.2f));
            JewelryPos.Add(new Vector3(-628.123f, -233.766f, 37.2f));

            JewelryPos.Add(new Vector3(-625.021f, -231.36f, 37.2f));

            JewelryPos.Add(new Vector3(-620.39f, -234.155f, 37.2f));
            JewelryPos.Add(new Vector3(-619.542f, -233.33f, 37.2f));

            JewelryPos.Add(new Vector3(-619.357f, -230.289f, 37.2f));
            JewelryPos.Add(new Vector3(-617.668f, -230.468f, 37.2f));

            JewelryPos.Add(new Vector3(-618.44f, -229.531f, 37.2f));
            JewelryPos.Add(new Vector3(-619.814f, -227.669f, 37.2f));

            JewelryPos.Add(new Vector3(-620.629f, -226.903f, 37.2f));
            JewelryPos.Add(new Vector3(-623.643f, -227.289f, 37.2f));

            JewelryPos.Add(new Vector3(-624.627f, -228.187f, 37.2f));




            // Every case starts with a 0.7 marker and the same random count of 12 to 24 grabs in
            // both JewelsAmount and MaxAmount, so its first grab counts as a smash.
            foreach (var pos in JewelryPos)
            {
                float SetAmount = 0.7f;
                JewelMarker.Add(SetAmount);


                // A new Random is made for each case. With a clock-based default seed, the
                // one-tick wait below lets the clock move so that neighbouring cases are unlikely
                // to get identical counts.
                var rand = new Random();
                int JewelAmount = rand.Next(12, 25);
                JewelsAmount.Add(JewelAmount);
                MaxAmount.Add(JewelAmount);
                Script.Wait(1);
            }

            // Resets the haul. MaxPay stays 0 until the countdown starts, and the loot help text
            // only shows after that.
            CurrentPay = 0;
            MaxPay = 0;
            TriggerUINotify = true;



        }

        /// <summary>
        /// Cleanup only runs when scripts are reloaded at runtime. It removes every entity and blip
        /// the mission may have created, stops the alarm if it is still playing and releases its
        /// sound id.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            // Only managed disposal cleans up; every removal is guarded by a null check, because
            // most of these objects exist only in some stages.
            if (disposing)
            {
                // The alarm is stopped only if it is still playing, but the sound id is always
                // released.
                if (Function.Call<bool>(Hash.HAS_SOUND_FINISHED, Alarm_Sound) == false)
                {
                    Function.Call(Hash.STOP_SOUND, Alarm_Sound);
                }
                Function.Call(Hash.RELEASE_SOUND_ID, Alarm_Sound);
                if (Lester != null)
                {
                    Lester.Delete();
                }
                // Puts back the player component changed by StartRobbery, in case the script is
                // unloaded during a robbery.
                Function.Call(Hash.SET_PED_COMPONENT_VARIATION, Game.Player.Character, 9, 0, 0, 1);
                foreach (Ped Guard in Guards)
                {
                    if (Guard != null)
                    {
                        Guard.Delete();
                    }
                }
                if (TransponderC != null)
                {
                    TransponderC.Remove();
                }
                if (TransponderB != null)
                {
                    TransponderB.Remove();

                }
                if (TransponderA != null)
                {
                    TransponderA.Remove();

                }
                if (GetawayCar != null)
                {
                    GetawayCar.Delete();

                }
                if (DeliveryPoint != null)
                {
                    DeliveryPoint.Remove();
                }
                if (PatrolCar != null)
                {
                    PatrolCar.Delete();
                }
                foreach (Ped peds in Peds)
                {
                    if (peds != null)
                    {
                        peds.Delete();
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
        /// Entry point for the trigger point in OnTick; it just runs the setup for the current
        /// stage.
        /// </summary>
        public void START()
        {
            SetupHeist();

        }
        /// <summary>
        /// Dispatches on HeistStage. Stage 0, the value when the ini has no key, matches no branch
        /// and does nothing. Each stage removes its old blips or peds before creating new ones, so
        /// running it again does not duplicate them.
        /// </summary>
        public void SetupHeist()
        {
            // Scouting: a new Lester ped joins the player's group, the store blip appears with a
            // route, and triggerPatrol arms the 5 m patrol spawn.
            if (HeistStage == 1)
            {
                if (Bank != null)
                {
                    Bank.Remove();
                }
                if (Lester != null)
                {
                    Lester.Delete();
                }
                Lester = World.CreatePed(PedHash.LesterCrest, LesterSpawn);
                Function.Call(Hash.SET_PED_AS_GROUP_MEMBER, Lester, GTA.Game.Player.Character.CurrentPedGroup);
                Function.Call(Hash.SET_PED_COMBAT_ABILITY, Lester, 100);
                HeistMission = 1;
                Bank = World.CreateBlip(BankMarker);
                Bank.Sprite = (BlipSprite)617;
                Bank.Name = "Vangelico Jewel Store";
                Bank.ShowRoute = true;
                // Arms the patrol spawn; the store blip created just above must exist before the
                // SWAT peds spawn, since they run to it.
                triggerPatrol = true;
                TriggerUINotify = true;
                if (PatrolCar != null)
                {
                    PatrolCar.Delete();
                }
                GTA.UI.Notify("~y~ Lester ~w~ :  go take a look at the Jewel Store, so we now what we are dealing with, so we can start planning this out");

            }
            // Transponder stage: arms all three transponder flags and blips and resets the counter
            // that drives the wanted-level steps.
            if (HeistStage == 2)
            {
                TaOn = true;
                TbOn = true;
                TcOn = true;
                TransponderOn = true;
                HeadingtoFactory2 = false;
                // Old blips are removed first so that rerunning this stage leaves only one set on
                // the map.
                if (TransponderC != null)
                {
                    TransponderC.Remove();
                }
                if (TransponderB != null)
                {
                    TransponderB.Remove();

                }
                if (TransponderA != null)
                {
                    TransponderA.Remove();

                }

                TransponderA = World.CreateBlip(TransponderALoc);
                TransponderA.Sprite = (BlipSprite)459;
                TransponderA.Name = "Transponder A";
                TransponderA.Color = BlipColor.Yellow;
                TransponderB = World.CreateBlip(TransponderBLoc);
                TransponderB.Sprite = (BlipSprite)459;
                TransponderB.Name = "Transponder B";
                TransponderB.Color = BlipColor.Yellow;
                TransponderC = World.CreateBlip(TransponderCLoc);
                TransponderC.Sprite = (BlipSprite)459;
                TransponderC.Name = "Transponder C";
                TransponderC.Color = BlipColor.Yellow;
                GTA.UI.Notify("~y~ Lester ~w~ : Ok, our hacker will be able to hold off the cops for a bit, but there are 3 transponders that are wired to Vangelico's security cameras");
                // The 2 s wait pauses the whole script between the two notices.
                Script.Wait(2000);
                GTA.UI.Notify("~y~ Lester ~w~ : Go to each one and Rewire it so that the cameras dont pick up an active robbery and call the police");
                TranspondersDisabled = 0;
            }

            // Getaway-car stage: places the delivery blip with a route and sets LookingForVehicle
            // so OnTick watches the drop-off point.
            if (HeistStage == 3)
            {
                // Reloads the ini before the stage begins, so Config matches the file when the
                // delivery later writes stage 4 back through it.
                LoadIniFile("scripts//Payday.ini");
                if (DeliveryPoint != null)
                {
                    DeliveryPoint.Remove();
                }
                DeliveryPoint = World.CreateBlip(DeliveryLoc);
                DeliveryPoint.Sprite = (BlipSprite)290;
                DeliveryPoint.Color = BlipColor.Yellow;
                DeliveryPoint.Name = "Jewel Store Job Getaway Car Delivery Point";
                DeliveryPoint.ShowRoute = true;
                GTA.UI.Notify("~y~ Lester ~w~ : Ok we are all set for the Job, but we need a getaway car, you will need to provide a car");
                Script.Wait(2000);
                GTA.UI.Notify("~y~ Lester ~w~ : You can use any car, even a bike, but it all depends on how many gun men you will be taking");
                Script.Wait(2000);
                GTA.UI.Notify("~y~ Lester ~w~ : Deliver the vehicle to the Marked location on your map");
                LookingForVehicle = true;
            }
            if (HeistStage == 4)
            {
                // Stage 4 only shows the crew menu. Choosing Start in it calls StartRobbery.
                mainMenu.Visible = true;
            }
        }



    }


}
