/*
 * Runs a multi-stage bank robbery mission for Grand Theft Auto V through ScriptHookVDotNet,
 * storing progress as HeistStage in the PALETOJOB section of scripts/Payday.ini. While the player
 * stands at a fixed trigger point, START calls SetupHeist for the saved stage: a scouting trip
 * with Lester and two armoured vans, an ambush on an armed convoy for thermite, delivery of a
 * getaway car, or the NativeUI crew menu. Choosing Start in the Crew Setup menu prices the crew,
 * stores the skill levels and calls StartRobbery, which fills the bank with guards, tellers,
 * civilians, hired robbers and the saved getaway car. OnTick then moves every stage forward
 * through shared boolean flags, acting on the player's distance to fixed points and on the wanted
 * level: the thermite countdown, the cop wave, the cash grab, the escape and the payout at the
 * factory, after which HeistStage goes back to 1. Dying during the robbery, and Dispose, delete
 * the spawned entities and restore the player's outfit component.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using GTA;
using GTA.Math;
using GTA.Native;
using NativeUI;

namespace ThePayday
{
    #region Script Declaration
    /// <summary>
    /// Script subclass whose Tick handler holds all per-frame logic; its public fields are the
    /// shared state that the setup methods write and OnTick reads, so a stage block in OnTick only
    /// runs once the method that starts that stage has set its flag.
    /// </summary>
    public class ThePaletoJob2 : Script
    {
        #region Script Variable Declarations

        /// <summary>
        /// Settings loaded from Payday.ini and kept after loading, so the stage changes in OnTick
        /// can write HeistStage back with SetValue and Save without reopening the file.
        /// </summary>
        private ScriptSettings Config;
        /// <summary>
        /// Saved mission stage read from the PALETOJOB section; SetupHeist acts on values 1 to 4,
        /// and OnTick writes 2 after scouting or a destroyed thermite truck, 3 after the thermite
        /// is delivered, 4 after the car delivery, and 1 after a finished robbery.
        /// </summary>
        public int HeistStage = 0;

        /// <summary>
        /// Factory point used as the getaway car spawn, and the place where the thermite, scouting
        /// and robbery steps finish; the markers for those steps are drawn here when the player is
        /// within 100 units.
        /// </summary>
        public Vector3 FactoryPos = new Vector3(718, -981, 22);
        /// <summary>
        /// Bank location: the bank blip is placed here, standing within 5 units spawns the patrol
        /// vans, the vans drive here, and the first van coming within 30 units ends the scouting
        /// step.
        /// </summary>
        public Vector3 PaletoBankMarker = new Vector3(-128, 6443.71f, 31);
        public bool HasntFailed;
        public bool missionCompleteYet;
        public Blip Bank;
        public Vehicle Riot1;
        public Vehicle Riot2;
        public Vehicle Riot3;
        public Vehicle Riot4;
        public int VaultDoorTimer;
        public bool TriggerPatrol;
        /// <summary>
        /// Armoured vans spawned while scouting; while both are non-null OnTick clears traffic
        /// around them, and each is deleted and set back to null once it reaches its drop-off
        /// point.
        /// </summary>
        public Vehicle PatrolCar1;
        public Vehicle PatrolCar2;
        /// <summary>
        /// True from the van spawn until the first van reaches the bank; while it is true the
        /// arrival check can fire and the drop-off deletion checks are held off.
        /// </summary>
        public bool PatrolCarInitiated;
        /// <summary>
        /// Set when the first van reaches the bank; OnTick then waits for the player within 5 units
        /// of FactoryPos to delete Lester and save stage 2.
        /// </summary>
        public bool headingbacktofactory;
        public bool SecuringJammer;
        public bool returningtofactory;
        public bool SecuringVehicle;
        public bool GotVehicle;
        /// <summary>
        /// Set true by StartRobbery straight away; while it is true OnTick keeps InHeist on, holds
        /// the prop at the bank point shut, and waits for the player within 3 units of
        /// PaletoJammerPos, which starts the countdown and clears this flag.
        /// </summary>
        public bool placedJammer = false;
        /// <summary>
        /// Vehicle model name read from Payday_GetawayCar.ini through SaveCar and passed as the
        /// model to World.CreateVehicle in StartRobbery.
        /// </summary>
        public string VehicleChoosen;
        public bool WaitingForVaultdoortoOpen = false;
        /// <summary>
        /// Steps left until the vault opens; one step passes every 30 ticks. It is set from
        /// Hackerskill in StartRobbery and again at the jammer point, and the second, shorter table
        /// is the one the countdown runs from.
        /// </summary>
        public int Waittime;
        public bool VaultOpen = false;
        public bool DefendingCops = false;
        /// <summary>
        /// Tick counter that climbs to 30; each time it reaches 30 it goes back to 0 and Waittime
        /// drops by one.
        /// </summary>
        public int timer = 0;
        /// <summary>
        /// Set while the player stands at the loot point; cleared once the wanted level reaches 0,
        /// which hands over to HeadingtoFactory.
        /// </summary>
        public bool escapingcops = false;
        /// <summary>
        /// Final robbery step: with no wanted level and the player within 4 units of FactoryPos,
        /// the payout runs and the robbery state is cleared.
        /// </summary>
        public bool HeadingtoFactory = false;
        /// <summary>
        /// Makes the convoy notice show once: stage 2 setup clears it, and the first approach
        /// within 100 units of TruckB prints the notice and sets it again.
        /// </summary>
        public bool TriggerUINotify;
        /// <summary>
        /// Set by stage 1; the first time the player stands within 5 units of the bank the vans
        /// spawn and this is cleared, so only one pair is spawned per setup.
        /// </summary>
        public bool TriggerPatrol2;
        /// <summary>
        /// Set by stage 1; while it is set, the bank marker is drawn whenever the player is within
        /// 100 units of the bank.
        /// </summary>
        public bool PatrolCar;

        /// <summary>
        /// Waittime value at which the cops arrive, 30 steps below the value the countdown starts
        /// from; at 30 ticks a step that is 900 ticks into the countdown.
        /// </summary>
        public int CopTime;
        public Vector3 PaletoJammerSpawn = new Vector3(455, -987f, 25);
        /// <summary>
        /// Point where the countdown starts: a red marker shows when the player is within 30 units
        /// and standing within 3 units triggers the alarm and the countdown.
        /// </summary>
        public Vector3 PaletoJammerPos = new Vector3(-104.086f, 6471.71f, 30.5f);

        public Vector3 PaletoVaultDoor = new Vector3();

        /// <summary>
        /// Drop-off the vans drive to once the first one reaches the bank; PatrolCarDeletePos2
        /// holds the same point and is used for the second van's deletion test.
        /// </summary>
        public Vector3 PatrolCarDeletePos1 = new Vector3(-303, 6231, 30);
        public Blip InsurgentBlip;
        public Vehicle Insurgent;
        public Blip KurumaBlip;
        public Vehicle Kuruma;
        public Vector3 PatrolCarDeletePos2 = new Vector3(-303, 6231, 30);
        
        public bool triggerPatrol;
        public Ped TargetPed;
        #endregion

        #region Variable Declarations



              
        public Vector3 FleecaBankMarker = new Vector3(217.19f, 207.67f, 104.5f);

        public Vector3 FleecaJammerSpawn = new Vector3(455, -987f, 25);
        public Vector3 FleecaJammerPos = new Vector3(254.3401f, 225.6263f, 100.5f);

       
        public Vector3 FleecaInsurgentSpawn = new Vector3(-1731.9f, 2838, 33);
        public Vector3 FleecaKurumaSpawn = new Vector3(-13.62394f, -1067.724f, 38);

        public Vector3 FleecaVaultDoor= new Vector3();

        public Vector3 PatrolCarDeletePos = new Vector3(515.366f, 83.88f, 95);

        #endregion

        #region Variable Declarations for jobstart

        /// <summary>
        /// NativeUI menu pool holding the main, Start Heist and Crew Setup menus; OnTick calls
        /// ProcessMenus on it every tick so the menus draw and react to input.
        /// </summary>
        private MenuPool modMenuPool;
        private UIMenu mainMenu;

        private UIMenu Heists;

        public Ped RobberA;
        /// <summary>
        /// Crew skill levels: 0 means the slot is not hired, 1 to 7 are the Crew Setup skill index
        /// plus one, and 7 gives the juggernaut model and outfit.
        /// </summary>
        public int RobberAskill = 0;
        public Ped RobberB;
        public int RobberBskill = 0;
        public Ped RobberC;
        public int RobberCskill = 0;
        /// <summary>
        /// Hacker level from 0 to 5 used to choose Waittime; the menu's seventh choice (index 6) is
        /// capped at 5.
        /// </summary>
        public int Hackerskill = 0;

        /// <summary>
        /// Crew prices recomputed by the Crew Setup handlers; the hacker always costs at least the
        /// 90000 base, and TeamAI4Cost is only read in this class, so it stays 0 unless set from
        /// outside.
        /// </summary>
        public float HackerCost = 90000;
        public float TeamAI1Cost = 0;
        public float TeamAI2Cost = 0;
        public float TeamAI3Cost = 0;
        public float TeamAI4Cost = 0;
        /// <summary>
        /// Sum of the hacker and crew costs, starting at 0 and recomputed only by the Crew Setup
        /// handlers; the payout subtracts it from the grabbed cash.
        /// </summary>
        public float TotalCost=0;


      

        public bool DoorALocked;
        public bool DoorBLocked;
        public bool FoundKeyCard;

        
        
        public Vector3 DoorApos = new Vector3(233.12f, 215.95f, 105);
        public Vector3 DoorBPos = new Vector3(259.755f, 204.6733f, 105);
        public Vector3 DoorCPos = new Vector3(257.027f, 220.4003f, 105);
        public Vector3 DoorDPos = new Vector3(261.93f, 221.79f, 105f);

        /// <summary>
        /// Entity lists: StartRobbery fills Tellers, Civs and Guards, while the convoy, cop wave
        /// and scouting setups add to Peds; every cleanup loop deletes each non-null entry.
        /// </summary>
        public List<Ped> Tellers = new List<Ped>();
        public List<Ped> Civs = new List<Ped>();
        public List<Ped> Guards= new List<Ped>();
        public List<Ped> Peds = new List<Ped>();

        public bool DoorCLocked;
        public bool DoorDLocked;
        public bool GotKeyCard;

        public Ped Manager;
        public bool LockedDoors;
        public bool CivsAreFreakingOut;
        public int TargetingTime = 0;

        public Blip DoorAblip;
        public Blip DoorBblip;
        public Blip DoorCblip;
        public Blip DoorDblip;

        public bool CreatedBlips = false;

        public Vector3 DoorLoc;
        public Vector3 VaultLoc;
        /// <summary>
        /// True from the start of the robbery until payout or death; while it is true HeistTime
        /// counts ticks, and dying runs the failure cleanup.
        /// </summary>
        public bool InHeist = false;
        public Prop VaultDoor;


        /// <summary>
        /// Set once the player reaches the back of the stopped thermite truck; it switches the
        /// convoy block over to the return-to-factory check.
        /// </summary>
        public bool GotThermite;

        /// <summary>
        /// Guards the whole convoy block in OnTick; cleared when the thermite reaches the factory
        /// or when the thermite truck is destroyed.
        /// </summary>
        public bool ConvoyActive;
        public bool CreateEnemy;
        /// <summary>
        /// Convoy vehicles: TruckB carries the thermite, TruckA and TruckC are the armed escorts.
        /// </summary>
        public Vehicle TruckA;
        public Vehicle TruckB;
        public Vehicle TruckC;

        /// <summary>
        /// Convoy waypoints; a truck within 60 units of one is sent on to the next, in the loop B
        /// to C to A to B.
        /// </summary>
        public Vector3 PointA = new Vector3(993.299f, 3537.02f, 35);
        public Vector3 PointB = new Vector3(1753.16f, 4568.55f, 39);
        public Vector3 PointC = new Vector3(-1525.76f, 4696.35f, 42);

        public bool AtPosA = false;
        public bool AtPosB = false;
        public bool AtPosC = false;


        public int HeistTimer = 0;
        /// <summary>
        /// Tick count of the robbery, passed to MissionScreen at the end and then reset to 0.
        /// </summary>
        public int HeistTime = 0;

        /// <summary>
        /// Cap for the cash grab, drawn when the countdown starts; StartRobbery resets both pay
        /// values to 0 for each new run.
        /// </summary>
        public int MaxPay = 0;
        public int CurrentPay = 0;
        /// <summary>
        /// Helper that reads and writes Payday_GetawayCar.ini; the car delivery saves through it
        /// and StartRobbery spawns the getaway car from it.
        /// </summary>
        public SaveCar SaveCar = new SaveCar();
        
        public Vehicle GetawayCar;
        /// <summary>
        /// Getaway car delivery point; its marker shows within 100 units and saving the car needs
        /// the player within 3 units, in a vehicle.
        /// </summary>
        public Vector3 DeliveryLoc = new Vector3(692.4743f, -1004.749f, 21);
        /// <summary>
        /// Sound ID obtained once when the script object is created; the alarm plays on it, the
        /// payout and death branch stop it, and Dispose stops it and releases the ID.
        /// </summary>
        public int Alarm_Sound = Function.Call<int>(Hash.GET_SOUND_ID);
        /// <summary>
        /// Set by stage 3; OnTick then waits at DeliveryLoc for the player, in a vehicle, to press
        /// Context.
        /// </summary>
        public bool LookingForVehicle;

        public Blip DeliveryPoint;

        /// <summary>
        /// Lester ped spawned at LesterSpawn by stage 1; it is deleted when the scouting step ends,
        /// when stage 1 runs again, or on Dispose.
        /// </summary>
        public Ped Lester;
        public Vector3 LesterSpawn = new Vector3(721.7867f, -977.5983f, 24);

        public int EndTimer;
        public int HeistMission = 1;
        #endregion

        #region Configuration
        #endregion
        /// <summary>
        /// Loads the saved stage, hooks OnTick and OnKeyDown, and builds the menus: mainMenu holds
        /// a Start Heist submenu, which SetupHeists fills with the Crew Setup menu. The pool and
        /// both menus must exist before SetupHeists runs, since it adds its submenu through
        /// modMenuPool under Heists.
        /// </summary>
        public ThePaletoJob2()
        {
            LoadIniFile(@"scripts//Payday.ini");
         
            Tick += OnTick;
            KeyDown += OnKeyDown;

            // Interval = 1 runs OnTick on nearly every frame. The counters that drive the vault
            // wait and HeistTime assume this rate.
            Interval = 1;
            // The pool is created before any menu so each menu can be registered with it; only
            // menus in the pool are drawn by ProcessMenus.
            modMenuPool = new MenuPool();

            mainMenu = new UIMenu("The Payday Heists", "Select an Option");
            modMenuPool.Add(mainMenu);

            Heists = modMenuPool.AddSubMenu(mainMenu, "Start Heist");
           
            LoadIniFile(@"scripts//Payday.ini");
             SetupHeists();

        }
        #region Save And Load Ini

        /// <summary>
        /// Reloads the settings file into Config and reads HeistStage, passing the current value as
        /// the default so a missing key leaves it as it was. Any exception is caught and only shows
        /// an error notice, so the script keeps running.
        /// </summary>
        public void LoadIniFile(string iniName)
        {
            try
            {
                
                Config = ScriptSettings.Load(iniName);
                HeistStage = Config.GetValue<int>("PALETOJOB", "HeistStage", HeistStage);
            }
            catch (Exception)
            {
                GTA.UI.Notify("~r~Error~w~: Config.ini Failed To Load.");
               
            }

        }

        #endregion
       
        /// <summary>
        /// Shows text as help text through three native calls made in a fixed order: the first is
        /// given the "STRING" format, the second adds text as a player-name substring, and the
        /// third is given 0, 0, 1 and -1.
        /// </summary>
        private void DisplayHelpTextThisFrame(string text)
        {
            Function.Call(Hash._0x8509B634FBE7DA11,
                "STRING");
            Function.Call(Hash._ADD_TEXT_COMPONENT_SUBSTRING_PLAYER_NAME, text);
            Function.Call(Hash._0x238FFE5C7B0498A6, 0, 0, 1, -1);
        }
        #region Ped System



        /// <summary>
        /// Builds the Crew Setup submenu: a hacker level list, three team-mate slots each with a
        /// hire toggle and a skill list, separator rows, a running CrewCut label and a Start item.
        /// OnListChange reprices a slot whenever its toggle or skill moves; selecting Start
        /// reprices everything, turns the menu indexes into RobberAskill, RobberBskill,
        /// RobberCskill and Hackerskill, and then calls StartRobbery.
        /// </summary>
        private void SetupHeists()
        {
            var CrewSetup = modMenuPool.AddSubMenu(Heists, "Crew Setup");
            // Hire toggle values: index 0 is "No AI" and index 1 is "AI", so the handlers test
            // Index == 1 to treat a slot as hired.
            List<dynamic> items = new List<dynamic>();


            items.Add("No AI");
            items.Add("AI");

            // Seven skill names at indexes 0 to 6; index 6 becomes crew skill 7, the juggernaut
            // level, and is capped at hacker level 5.
            List<dynamic> Skills = new List<dynamic>();
            Skills.Add("Poor");

            Skills.Add("Average");
            Skills.Add("Moderate");
            Skills.Add("Semi-Pro");
            Skills.Add("Pro");
            Skills.Add("Unbeatable");
            Skills.Add("Juggernaut");

            // The hacker row has no hire toggle, so a hacker is always part of the crew and always
            // priced.
            UIMenuListItem HackerLvl = new UIMenuListItem("Hacker Lvl : ", Skills, 0);
            CrewSetup.AddItem(HackerLvl);
            UIMenuItem Break00 = new UIMenuItem("-----------------------------------------------------------");
            CrewSetup.AddItem(Break00);


            UIMenuListItem Team1 = new UIMenuListItem("Team Mate 1  : ", items, 0);
            CrewSetup.AddItem(Team1);
            UIMenuListItem Team1Skill = new UIMenuListItem("Team Mate 1  Skill : ", Skills, 0);
            CrewSetup.AddItem(Team1Skill);


            UIMenuItem Break01 = new UIMenuItem("-----------------------------------------------------------");
            CrewSetup.AddItem(Break01);


            UIMenuListItem Team2 = new UIMenuListItem("Team Mate 2  : ", items, 0);
            CrewSetup.AddItem(Team2);
            UIMenuListItem Team2Skill = new UIMenuListItem("Team Mate 2  Skill : ", Skills, 0);
            CrewSetup.AddItem(Team2Skill);

            UIMenuItem Break02 = new UIMenuItem("-----------------------------------------------------------");
            CrewSetup.AddItem(Break02);


            UIMenuListItem Team3 = new UIMenuListItem("Team Mate 3  : ", items, 0);
            CrewSetup.AddItem(Team3);
            UIMenuListItem Team3Skill = new UIMenuListItem("Team Mate 3  Skill : ", Skills, 0);
            CrewSetup.AddItem(Team3Skill);
            UIMenuItem Break03 = new UIMenuItem("-----------------------------------------------------------");
            CrewSetup.AddItem(Break03);

            // Label built once from the current costs; each handler replaces its Text, using the
            // "N" format, which adds group separators and two decimals under the current culture.
            UIMenuItem CrewCut = new UIMenuItem("CrewCut : $" + (HackerCost + TeamAI1Cost + TeamAI2Cost + TeamAI3Cost + TeamAI4Cost).ToString("N"));
            CrewSetup.AddItem(CrewCut);


            UIMenuItem Start = new UIMenuItem("Start");
            CrewSetup.AddItem(Start);
            #region ChangedSetup

            // Runs on any list change in Crew Setup; each if picks the slot whose toggle or skill
            // moved. Only that slot's cost is recomputed, and then TotalCost and the label are
            // rebuilt from all five costs.
            CrewSetup.OnListChange += delegate (UIMenu sender, UIMenuListItem item, int index)
            {
                if (item == Team3Skill || item == Team3)
                {
                    // Index 1 of the "items" list is "AI", so the cost is priced while this slot
                    // is hired. Switching the slot back to "No AI" sets TeamAI3Cost to 0.
                    if (Team3.Index == 1)
                    {
                        if (Team3Skill.Index != 0)
                        {
                            // Price grows with the square of the skill index, in integer
                            // arithmetic before being stored as a float: index 3 gives 135000 +
                            // (135000 * 3 * 3) / 10 = 135000 + 121500 = 256500, and index 6 gives
                            // 135000 + 486000 = 621000. Index 0 costs the 135000 base, which the
                            // formula would also give.
                            TeamAI3Cost = 135000 + ((135000 * Team3Skill.Index * Team3Skill.Index) / 10);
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
                    // TotalCost is stored here because the payout reads it; the label text repeats
                    // the same sum.
                    TotalCost = (HackerCost + TeamAI1Cost + TeamAI2Cost + TeamAI3Cost + TeamAI4Cost);
                    CrewCut.Text = "CrewCut : $" +
                                   (HackerCost + TeamAI1Cost + TeamAI2Cost + TeamAI3Cost + TeamAI4Cost).ToString(
                                       "N");
                }

                if (item == Team2Skill || item == Team2)
                {
                    if (Team2.Index == 1)
                    {
                        if (Team2Skill.Index != 0)
                        {
                            TeamAI2Cost = 135000 + ((135000 * Team2Skill.Index * Team2Skill.Index) / 10);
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
                    TotalCost = (HackerCost + TeamAI1Cost + TeamAI2Cost + TeamAI3Cost + TeamAI4Cost);
                    CrewCut.Text = "CrewCut : $" +
                                   (HackerCost + TeamAI1Cost + TeamAI2Cost + TeamAI3Cost + TeamAI4Cost).ToString(
                                       "N");
                }

                if (item == Team1Skill || item == Team1)
                {
                    if (Team1.Index == 1)
                    {
                        if (Team1Skill.Index != 0)
                        {
                            TeamAI1Cost = 135000 + ((135000 * Team1Skill.Index * Team1Skill.Index) / 10);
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
                    TotalCost = (HackerCost + TeamAI1Cost + TeamAI2Cost + TeamAI3Cost + TeamAI4Cost);
                    CrewCut.Text = "CrewCut : $" +
                                   (HackerCost + TeamAI1Cost + TeamAI2Cost + TeamAI3Cost + TeamAI4Cost).ToString(
                                       "N");
                }

                if (item == HackerLvl)
                {
                    if (HackerLvl.Index != 0)
                    {
                        // Same square curve from a 90000 base: index 2 gives 90000 + 36000 =
                        // 126000 and index 6 gives 90000 + 324000 = 414000.
                        HackerCost = 90000 + ((90000 * HackerLvl.Index * HackerLvl.Index) / 10);
                    }

                    else
                    {
                        HackerCost = 90000;
                    }

                    TotalCost = (HackerCost + TeamAI1Cost + TeamAI2Cost + TeamAI3Cost + TeamAI4Cost);
                    CrewCut.Text = "CrewCut : $" +
                                   (HackerCost + TeamAI1Cost + TeamAI2Cost + TeamAI3Cost + TeamAI4Cost).ToString("N");
                }
            };
            #endregion

            // Start reprices every hired slot and the hacker from the current indexes, so
            // TotalCost matches what is on screen when the robbery starts.
            CrewSetup.OnItemSelect += delegate (UIMenu sender, UIMenuItem item, int index)
            {
                #region SavePeds
                if (item == Start)
                {
                    if (Team3.Index == 1)
                    {
                        if (Team3.Index == 1)
                        {
                            if (Team3Skill.Index != 0)
                            {
                                TeamAI3Cost = 135000 + ((135000 * Team3Skill.Index * Team3Skill.Index) / 10);
                            }

                            else
                            {
                                TeamAI3Cost = 135000;
                            }
                        }
                    }

                    if (Team2.Index == 1)
                    {
                        if (Team2.Index == 1)
                        {
                            if (Team2Skill.Index != 0)
                            {
                                TeamAI2Cost = 135000 + ((135000 * Team2Skill.Index * Team2Skill.Index) / 10);
                            }

                            else
                            {
                                TeamAI2Cost = 135000;
                            }
                        }
                    }

                    if (Team1.Index == 1)
                    {
                        if (Team1.Index == 1)
                        {
                            if (Team1Skill.Index != 0)
                            {
                                TeamAI1Cost = 135000 + ((135000 * Team1Skill.Index * Team1Skill.Index) / 10);
                            }

                            else
                            {
                                TeamAI1Cost = 135000;
                            }
                        }
                    }

                    if (HackerLvl.Index != 0)
                    {
                        HackerCost = 90000 + ((90000 * HackerLvl.Index * HackerLvl.Index) / 10);
                    }

                    else
                    {
                        HackerCost = 90000;
                    }

                    TotalCost = (HackerCost + TeamAI1Cost + TeamAI2Cost + TeamAI3Cost + TeamAI4Cost);
                    CrewCut.Text = "CrewCut : $" +
                                   (HackerCost + TeamAI1Cost + TeamAI2Cost + TeamAI3Cost + TeamAI4Cost).ToString("N");


                    // Hired slots store skill index plus one, so Poor becomes 1 and Juggernaut
                    // becomes 7; a slot on "No AI" stores 0 and StartRobbery spawns no robber for
                    // it.
                    if (Team1.Index != 0)
                    {
                        RobberAskill = Team1Skill.Index + 1;
                    }
                    else
                    {
                        RobberAskill = 0;
                    }

                    if (Team2.Index != 0)
                    {
                        RobberBskill = Team2Skill.Index + 1;
                    }
                    else
                    {
                        RobberBskill = 0;
                    }

                    if (Team3.Index != 0)
                    {
                        RobberCskill = Team3Skill.Index + 1;
                    }
                    else
                    {
                        RobberCskill = 0;
                    }

                    // Hacker indexes 0 to 5 pass through unchanged and index 6 is clamped to 5,
                    // the highest level both Waittime tables cover.
                    if (HackerLvl.Index != 6)
                        Hackerskill = HackerLvl.Index;
                    if (HackerLvl.Index == 6)
                        Hackerskill = 5;



                    #endregion
                    // Starting from the menu resets the previous run and spawns the new one.
                    StartRobbery();
                  

                }
            };
        }

        /// <summary>
        /// Dresses a ped in a fixed outfit: for each component 0 to 12 it sets the drawable and
        /// texture at the same position in the two arrays, with palette 1, and then makes one more
        /// native call on the ped with true, -1 and 0.
        /// </summary>
        private void DressAsJuggernaut(Ped ped)
        {
            int[] drawables = { 0, 91, 0, 46, 84, 0, 10, 0, 97, 0, 0, 186, 0 };
            int[] textures = { 0, 10, 0, 0, 10, 0, 0, 0, 10, 0, 0, 10, 0 };
            // The loop runs over the drawables length and indexes textures with the same counter,
            // so both arrays need the same length of 13.
            for (int component = 0; component < drawables.Length; component++)
            {
                Function.Call(Hash.SET_PED_COMPONENT_VARIATION, ped, component, drawables[component],
                    textures[component], 1);
            }

            Function.Call((Hash)0xD75ACCF5E0FB5367, ped, true, -1, 0);
        }

        /// <summary>
        /// Resets the last run and spawns a new one: clears the pay, deletes earlier robbers, the
        /// bank blip, the getaway car and the bank peds, then spawns the getaway car, five guards,
        /// three tellers, five civilians, the bank blip and up to three robbers, and sets Waittime
        /// from Hackerskill. It reads the skill fields the Crew Setup Start handler writes, so
        /// those must be set before the call.
        /// </summary>
        public void StartRobbery()
        {
            Function.Call(Hash.SET_PED_COMPONENT_VARIATION, Game.Player.Character, 9, 6, 0, 1);
            // Pay starts at 0 for the new run; MaxPay stays 0 until the countdown starts at the
            // jammer point, where the grab cap is drawn.
            CurrentPay = 0;
            MaxPay = 0;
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
            // The spawn is wrapped so a bad vehicle name in the ini shows a notice instead of
            // stopping the script; a failure in the blip setup inside the same try shows the same
            // notice.
            try
            {
                this.SaveCar.LoadIniFile(@"scripts//Payday_GetawayCar.ini");
                VehicleChoosen = this.SaveCar.VehicleName;
                GetawayCar = World.CreateVehicle(VehicleChoosen, FactoryPos, -90f);
                this.SaveCar.Load(GetawayCar);
                GetawayCar.AddBlip();
                GetawayCar.CurrentBlip.Sprite = (BlipSprite)326;
                GetawayCar.CurrentBlip.Color = BlipColor.Yellow;
                GetawayCar.CurrentBlip.Name = "Getaway Car";
            }
            catch
            {
                UI.Notify(
                    "~r~ Error ~w~ : Could not spawn in vehicle, please check ini for incorrect name");
            }

            // The peds from the previous run are deleted before new ones are added to the same
            // lists.
            foreach (Ped Ped in Guards)
            {
                if (Ped != null)
                {
                    Ped.Delete();
                }
            }

            foreach (Ped Ped in Tellers)
            {
                if (Ped != null)
                {
                    Ped.Delete();
                }
            }

            foreach (Ped Ped in Civs)
            {
                if (Ped != null)
                {
                    Ped.Delete();
                }
            }
            Ped Civ;

            // Five guards, each given an SMG with 9999 rounds; the loop further down puts them in
            // a hostile relationship group.
            Civ = World.CreatePed(PedHash.Security01SMM, new Vector3(-118.009f, 6469.7f, 30), -135);
            Civ.Weapons.Give(WeaponHash.SMG, 9999, true, true);
            Guards.Add(Civ);
            
            Civ = World.CreatePed(PedHash.Security01SMM, new Vector3(-102.544f, 6470.59f, 30), 123);
            Civ.Weapons.Give(WeaponHash.SMG, 9999, true, true);
            Guards.Add(Civ);

            Civ = World.CreatePed(PedHash.Security01SMM, new Vector3(-102.544f, 6470.59f, 30), 123);
            Civ.Weapons.Give(WeaponHash.SMG, 9999, true, true);
            Guards.Add(Civ);

            Civ = World.CreatePed(PedHash.Security01SMM, new Vector3(-99.5375f, 6461.291f, 30), 42);
            Civ.Weapons.Give(WeaponHash.SMG, 9999, true, true);
            Guards.Add(Civ);
            Civ = World.CreatePed(PedHash.Security01SMM, new Vector3(-110.8344f, 6458.824f, 30), 132f);
            Civ.Weapons.Give(WeaponHash.SMG, 9999, true, true);
            Guards.Add(Civ);


            // Three tellers created from fixed model hashes, all facing heading 128 behind the
            // counter points.
            Civ = World.CreatePed((PedHash)0x2799EFD8, new Vector3(-111.0587f, 6470.092f, 30), 128f);
            Tellers.Add(Civ);
            Civ = World.CreatePed((PedHash)0xC99F21C4, new Vector3(-112.1814f, 6471.075f, 30), 128f);
            Tellers.Add(Civ);
            Civ = World.CreatePed((PedHash)0x7E6A64B7, new Vector3(-110.1623f, 6468.925f, 30), 128f);


            Tellers.Add(Civ);


            // Five random civilians spread over two points inside the bank, each turned to heading
            // -20; the ones given WanderAround stay within 5 units of where they spawned.
            Civ = World.CreateRandomPed(new Vector3(-107.435f, 6465.91f, 30));
            Civ.Heading = -20;
            Civ.Task.WanderAround(Civ.Position, 5);
            Civs.Add(Civ);
            Civ = World.CreateRandomPed(new Vector3(-107.435f, 6465.91f, 30));
            Civ.Heading = -20;
            Civ.Task.WanderAround(Civ.Position, 5);
            Civs.Add(Civ);
            Civ = World.CreateRandomPed(new Vector3(-112.066f, 6465.93f, 30));
            Civ.Heading = -20;
            Civ.Task.WanderAround(Civ.Position, 5);
            Civs.Add(Civ);
            Civ = World.CreateRandomPed(new Vector3(-112.066f, 6465.93f, 30));
            Civ.Heading = -20;
            Civ.Task.WanderAround(Civ.Position, 5);
            Civs.Add(Civ);
            Civ = World.CreateRandomPed(new Vector3(-112.066f, 6465.93f, 30));
            Civ.Heading = -20;



            Civs.Add(Civ);

            // Each guard's relationship group is set to the hash of "HATES_PLAYER" and combat
            // attribute 0 is set to false.
            foreach (Ped Ped in Guards)
            {
                if (Ped != null)
                {
                    int hate =
                        Function.Call<int>(Hash.GET_HASH_KEY, "HATES_PLAYER");
                    Function.Call(Hash.SET_PED_RELATIONSHIP_GROUP_HASH, Ped,
                        hate);
                    Function.Call(Hash.SET_PED_COMBAT_ATTRIBUTES, Ped, 0, 0);
                }
            }

            HeistMission = 1;
            
            // The bank blip is recreated with a route, guiding the player from the factory to the
            // bank.
            Bank = World.CreateBlip(PaletoBankMarker);
            Bank.Sprite = (BlipSprite)500;
            Bank.Name = "Paleto Bank";
            Bank.ShowRoute = true;
            // Arms the jammer step at once; from the next tick OnTick keeps InHeist on and waits
            // for the player at PaletoJammerPos.
            placedJammer = true;
            // Skills 1 to 6 spawn one fixed model; skill 7 spawns the freemode model instead,
            // requests the heavy movement and strafe sets, dresses the ped, and then applies those
            // sets and a weapon animation override.
            if (RobberAskill != 0)
            {
                if (RobberAskill != 7)
                    RobberA = World.CreatePed((PedHash)0xC05E1399, new Vector3(712.6678f, -977.357f, 24), 168);
                if (RobberAskill == 7)
                {
                    RobberA = World.CreatePed(PedHash.FreemodeMale01, new Vector3(712.6678f, -977.357f, 24), 168);
                    Function.Call(Hash.REQUEST_ANIM_SET, "ANIM_GROUP_MOVE_BALLISTIC");
                    Function.Call(Hash.REQUEST_ANIM_SET, "MOVE_STRAFE_BALLISTIC");
                    Function.Call(Hash.REQUEST_CLIP_SET, "move_ballistic_2h");
                    DressAsJuggernaut(RobberA);
                    Function.Call(Hash.SET_PED_MOVEMENT_CLIPSET, RobberA, "ANIM_GROUP_MOVE_BALLISTIC", 5.0f);
                    Function.Call(Hash.SET_PED_STRAFE_CLIPSET, RobberA, "MOVE_STRAFE_BALLISTIC");
                    Function.Call(Hash.SET_WEAPON_ANIMATION_OVERRIDE, RobberA, 1429513766);
                }

                // For RobberA and RobberB the stats rise with skill: health 200, 400, 500, 600,
                // 600, 800, 1200 and armour 400, 400, 600, 600, 800, 1200, 1400 for skills 1 to 7,
                // with heavier guns; ragdoll is turned off from skill 4 and critical hits from
                // skill 6.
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

            // RobberB uses the same model choice and stat table as RobberA, from a spawn point
            // next to it.
            if (RobberBskill != 0)
            {
                if (RobberBskill != 7)
                    RobberB = World.CreatePed((PedHash)0xC05E1399, new Vector3(711.889f, -977.887f, 24), 168);

                if (RobberBskill == 7)
                {
                    RobberB = World.CreatePed(PedHash.FreemodeMale01, new Vector3(711.889f, -977.887f, 24), 168);
                    Function.Call(Hash.REQUEST_ANIM_SET, "ANIM_GROUP_MOVE_BALLISTIC");
                    Function.Call(Hash.REQUEST_ANIM_SET, "MOVE_STRAFE_BALLISTIC");
                    Function.Call(Hash.REQUEST_CLIP_SET, "move_ballistic_2h");
                    DressAsJuggernaut(RobberB);
                    Function.Call(Hash.SET_PED_MOVEMENT_CLIPSET, RobberB, "ANIM_GROUP_MOVE_BALLISTIC", 5.0f);
                    Function.Call(Hash.SET_PED_STRAFE_CLIPSET, RobberB, "MOVE_STRAFE_BALLISTIC");
                    Function.Call(Hash.SET_WEAPON_ANIMATION_OVERRIDE, RobberB, 1429513766);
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

            // RobberC uses the same model choice and stats from a third spawn point beside the
            // other two.
            if (RobberCskill != 0)
            {
                if (RobberCskill != 7)
                    RobberC = World.CreatePed((PedHash)0xC05E1399, new Vector3(709.845f, -977.909f, 24), 168);
                if (RobberCskill == 7)
                {
                    RobberC = World.CreatePed(PedHash.FreemodeMale01, new Vector3(709.845f, -977.909f, 24), 168);
                    Function.Call(Hash.REQUEST_ANIM_SET, "ANIM_GROUP_MOVE_BALLISTIC");
                    Function.Call(Hash.REQUEST_ANIM_SET, "MOVE_STRAFE_BALLISTIC");
                    Function.Call(Hash.REQUEST_CLIP_SET, "move_ballistic_2h");
                    DressAsJuggernaut(RobberC);
                    Function.Call(Hash.SET_PED_MOVEMENT_CLIPSET, RobberC, "ANIM_GROUP_MOVE_BALLISTIC", 5.0f);
                    Function.Call(Hash.SET_PED_STRAFE_CLIPSET, RobberC, "MOVE_STRAFE_BALLISTIC");
                    Function.Call(Hash.SET_WEAPON_ANIMATION_OVERRIDE, RobberC, 1429513766);
                }


                // RobberC follows the same table, except that its skill-5 block already turns
                // critical hits off.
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


            // Robbers join the player's group. OnTick re-applies this every tick they are within
            // 50 units, and sends them running back when they are further away.
            if (RobberA != null)
            {
                Function.Call(Hash.SET_PED_AS_GROUP_MEMBER, RobberA, Game.Player.Character.CurrentPedGroup);
                Function.Call(Hash.SET_PED_COMBAT_ABILITY, RobberA, 100);
                RobberA.AddBlip();
                RobberA.CurrentBlip.Sprite = (BlipSprite)270;
                RobberA.CurrentBlip.Color = BlipColor.Blue;
                RobberA.CurrentBlip.Name = "Heist Partner";
              
                RobberA.CanWrithe = false;
            }

            if (RobberB != null)
            {
                Function.Call(Hash.SET_PED_AS_GROUP_MEMBER, RobberB, Game.Player.Character.CurrentPedGroup);
                Function.Call(Hash.SET_PED_COMBAT_ABILITY, RobberB, 100);
                RobberB.AddBlip();
                RobberB.CurrentBlip.Sprite = (BlipSprite)270;
                RobberB.CurrentBlip.Color = BlipColor.Blue;
                RobberB.CurrentBlip.Name = "Heist Partner";
                RobberB.CanWrithe = false;
            }

            if (RobberC != null)
            {
                Function.Call(Hash.SET_PED_AS_GROUP_MEMBER, RobberC, Game.Player.Character.CurrentPedGroup);
                Function.Call(Hash.SET_PED_COMBAT_ABILITY, RobberC, 100);
                RobberC.AddBlip();
                RobberC.CurrentBlip.Sprite = (BlipSprite)270;
                RobberC.CurrentBlip.Color = BlipColor.Blue;
                RobberC.CurrentBlip.Name = "Heist Partner";
                RobberC.CanWrithe = false;
            }

           
            // First Waittime table, from 270 steps for hacker level 0 down to 130 for level 5; the
            // jammer point later replaces it with shorter values.
            if (Hackerskill == 0)
                Waittime = 270;
            if (Hackerskill == 1)
                Waittime = 250;
            if (Hackerskill == 2)
                Waittime = 225;
            if (Hackerskill == 3)
                Waittime = 200;
            if (Hackerskill == 4)
                Waittime = 170;
            if (Hackerskill == 5)
                Waittime = 130;
            TriggerUINotify = true;


        }

        #endregion
        #region HeistStages
        /// <summary>
        /// Runs the setup for the saved HeistStage: stage 1 spawns Lester and arms the scouting
        /// step, stage 2 spawns the armed convoy, stage 3 marks the car delivery point, and stage 4
        /// opens the main menu. Stages 1 to 3 reload Payday.ini first, and any other stage value
        /// does nothing. Each stage deletes what an earlier call of the same stage spawned, so the
        /// repeated calls made while the player stands at the start point do not pile up copies.
        /// </summary>
        private void SetupHeist()
        { 
          if (HeistStage == 1)
          {
                LoadIniFile(@"scripts//Payday.ini");
                if (Bank != null)
                {
                    Bank.Remove();
                }

                // Lester joins the player's group. OnTick keeps re-adding him and calls him back
                // whenever he is more than 50 units away. A Lester from an earlier call is
                // deleted first.
                if (Lester != null)
                {
                    Lester.Delete();
                }
                Lester = World.CreatePed(PedHash.LesterCrest, LesterSpawn);
                Function.Call(Hash.SET_PED_AS_GROUP_MEMBER, Lester, Game.Player.Character.CurrentPedGroup);
                Function.Call(Hash.SET_PED_COMBAT_ABILITY, Lester, 100);
                TriggerUINotify = true;
                HeistMission = 2;
                Bank = World.CreateBlip(PaletoBankMarker);
                Bank.Sprite = (BlipSprite)500;
                Bank.Name = "Paleto Bank";
                Bank.ShowRoute = true;
                UI.Notify("~y~ Lester ~w~ : go take a look at the bank so we now what we are dealing with");
                // These two flags arm the van spawn at the bank and the bank marker drawing in
                // OnTick.
                TriggerPatrol2 = true;
                PatrolCar = true;
            }


            if (HeistStage == 2)
            {
                LoadIniFile(@"scripts//Payday.ini");
                UI.Notify(
                    "~y~ Lester ~w~ : ok i have analised the vualt and it looks like a jammer is not going to work, so your going to have to secure military grade thermite to melt the lock");
                // Script.Wait pauses this script for two seconds, so the second notice follows the
                // first and no tick logic runs in between.
                Script.Wait(2000);
                UI.Notify(
                    "~y~ Lester ~w~ : Hit the ~r~Convoy~w~ carring the Thermite, but dont destroy the truck carrying it!");

                // Peds and trucks from an earlier convoy are deleted before the new one is
                // spawned.
                foreach (Ped Ped in Peds)
                {
                    if (Ped != null)
                    {
                        Ped.Delete();
                    }
                }

                if (TruckA != null)
                {
                    TruckA.Delete();
                }

                if (TruckB != null)
                {
                    TruckB.Delete();
                }

                if (TruckC != null)
                {
                    TruckC.Delete();
                }


                // TruckB, the thermite truck, sits between the two escorts; all three start close
                // together on one road and are sent toward PointC.
                TruckA = World.CreateVehicle(VehicleHash.Crusader, new Vector3(2327.02f, 4705.904f, 38), -112f);
                TruckB = World.CreateVehicle(VehicleHash.Barracks, new Vector3(2312.971f, 4712.483f, 37), -115);
                TruckC = World.CreateVehicle(VehicleHash.Crusader, new Vector3(2293.141f, 4718.855f, 37), -109);
                // Seats -1 to 2 are the driver, the front passenger and both rear seats, so each
                // escort gets four peds with carbines; Script.Wait(1) yields to the game before
                // the new ped is read back from its seat.
                for (int seat = -1; seat < 3; seat++)
                {
                    TruckA.CreatePedOnSeat((VehicleSeat) seat, (PedHash)0xFDA94268);
                    Script.Wait(1);
                    TruckA.GetPedOnSeat((VehicleSeat) seat).Weapons.Give(WeaponHash.CarbineRifle, 9999, true, true);
                    Peds.Add(TruckA.GetPedOnSeat((VehicleSeat) seat));
                }

                for (int seat = -1; seat < 3; seat++)
                {
                    TruckC.CreatePedOnSeat((VehicleSeat) seat, (PedHash)0xFDA94268);
                    Script.Wait(1);
                    TruckC.GetPedOnSeat((VehicleSeat) seat).Weapons.Give(WeaponHash.CarbineRifle, 9999, true, true);
                    Peds.Add(TruckC.GetPedOnSeat((VehicleSeat) seat));
                }

                // The thermite truck carries only a driver and a passenger, and no weapons are
                // given to them here.
                TruckB.CreatePedOnSeat(VehicleSeat.Driver, (PedHash)0xFDA94268);
                TruckB.CreatePedOnSeat(VehicleSeat.Passenger, (PedHash)0xFDA94268);
                Peds.Add(TruckB.GetPedOnSeat(VehicleSeat.Driver));
                Peds.Add(TruckB.GetPedOnSeat(VehicleSeat.Passenger));


                TruckA.AddBlip();
                TruckB.AddBlip();
                TruckC.AddBlip();
                TruckA.CurrentBlip.Sprite = (BlipSprite)67;
                TruckA.CurrentBlip.Color = BlipColor.Red;
                TruckA.CurrentBlip.Name = "Convoy Truck A";

                TruckB.CurrentBlip.Sprite = (BlipSprite)67;
                TruckB.CurrentBlip.Color = BlipColor.Red;
                TruckB.CurrentBlip.Name = "Convoy Truck B (Thermite)";

                TruckC.CurrentBlip.Sprite = (BlipSprite)67;
                TruckC.CurrentBlip.Color = BlipColor.Red;
                TruckC.CurrentBlip.Name = "Convoy Truck C";

                // Cleared so the convoy notice shows again on the first approach to this convoy.
                TriggerUINotify = false;
                TruckA.PlaceOnGround();
                TruckB.PlaceOnGround();
                TruckC.PlaceOnGround();

                TruckB.CurrentBlip.ShowRoute = true;
                // DriveTo takes the target, an arrival radius of 60 and a speed of 160; once the
                // convoy is running, OnTick re-tasks the trucks on every tick.
                TruckB.GetPedOnSeat(VehicleSeat.Driver).Task.DriveTo(TruckB, PointC, 60, 160);
                TruckC.GetPedOnSeat(VehicleSeat.Driver).Task.DriveTo(TruckC, PointC, 60, 160);
                TruckA.GetPedOnSeat(VehicleSeat.Driver).Task.DriveTo(TruckA, PointC, 60, 160);
                // Each truck is moved onto the nearest street after its driver has been tasked.
                TruckB.PlaceOnNextStreet();
                TruckA.PlaceOnNextStreet();
                TruckC.PlaceOnNextStreet();
                // Resets the thermite pickup and turns on the convoy block in OnTick.
                GotThermite = false;
                ConvoyActive = true;
            }

            if (HeistStage == 3)
            {
                LoadIniFile(@"scripts//Payday.ini");
                if (DeliveryPoint != null)
                {
                    DeliveryPoint.Remove();
                }


                // Delivery blip with a route; any earlier one is removed first so repeated calls
                // leave a single blip.
                DeliveryPoint = World.CreateBlip(DeliveryLoc);
                DeliveryPoint.Sprite = (BlipSprite)290;
                DeliveryPoint.Color = BlipColor.Yellow;
                DeliveryPoint.Name = "Paleto Heist Getaway Car Delivery Point";
                DeliveryPoint.ShowRoute = true;
                GTA.UI.Notify(
                    "~y~ Lester ~w~ : Ok we are all set for the Bank, but we need a getaway car, you will need to provide a car");
                Script.Wait(2000);
                GTA.UI.Notify(
                    "~y~ Lester ~w~ : You can use any car, even a bike, but it all dependS on how many gun men you will be taking");
                Script.Wait(2000);
                GTA.UI.Notify("~y~ Lester ~w~ : Deliver the vehicle to the Marked location on your map");
                // Turns on the delivery check in OnTick.
                LookingForVehicle = true;
            }

            if (HeistStage == 4)
            {
                // Stage 4 only shows the menu, so standing on the trigger for several ticks
                // keeps it open.
                mainMenu.Visible = true;
            }

        }
        #endregion
        /// <summary>
        /// Public entry point that runs SetupHeist; OnTick calls it while the player stands at the
        /// start point.
        /// </summary>
        public void START()
        {
            SetupHeist();

        }

        /// <summary>
        /// Runs every tick: processes the menus, starts the saved stage at the trigger point, keeps
        /// Lester and the robbers with the player, and then runs each stage block whose flag is
        /// set. The robbery blocks from the jammer point to the payout run only while the player is
        /// alive; the failure cleanup, car delivery, convoy, scouting return, van handling and bank
        /// marker follow after them.
        /// </summary>
        private void OnTick(object sender, EventArgs e)
        {
            // NativeUI menus draw and take input only when ProcessMenus runs, so this call comes
            // first on every tick.
            if (modMenuPool != null)
                modMenuPool.ProcessMenus();
            // Fixed start point: while the player is within 2 units of it, the stage setup and the
            // start notice run again on every tick.
            if (World.GetDistance(Game.Player.Character.Position, new Vector3(1600, 1600, 1600)) < 2)
            {
                LoadIniFile(@"scripts//Payday.ini");
                START();
                UI.Notify("~b~Starting/Continueing Heist : Paleto Job~w~");
            }

            if (Bank != null)
            {
             
            }

            if (placedJammer)
            {
                if (Bank != null)
                {
                    if (Function.Call<bool>(Hash.HAS_SOUND_FINISHED, Alarm_Sound))
                    {
                    }
                }
            }
            // Lester more than 50 units away is sent walking to a point within 1 unit of the
            // player.
            if (Lester != null)
            {
                if (World.GetDistance(Game.Player.Character.Position, Lester.Position) > 50)
                {
                    Lester.Task.GoTo(Game.Player.Character.Position.Around(1f));
                }

                // Within 50 units his group membership and combat ability are set again on every
                // tick; at exactly 50 units neither branch runs.
                if (World.GetDistance(Game.Player.Character.Position, Lester.Position) < 50)
                {
                    Function.Call(Hash.SET_PED_AS_GROUP_MEMBER, Lester, Game.Player.Character.CurrentPedGroup);
                    Function.Call(Hash.SET_PED_COMBAT_ABILITY, Lester, 100);
                }
            }

            // The robbers follow the same 50-unit rule as Lester, but they run back instead of
            // walking.
            if (RobberA != null)
            {
                if (World.GetDistance(Game.Player.Character.Position, RobberA.Position) > 50)
                {
                    RobberA.Task.RunTo(Game.Player.Character.Position.Around(1f));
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
                    RobberB.Task.RunTo(Game.Player.Character.Position.Around(1f));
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
                    RobberC.Task.RunTo(Game.Player.Character.Position.Around(1f));
                }

                if (World.GetDistance(Game.Player.Character.Position, RobberC.Position) < 50)
                {
                    Function.Call(Hash.SET_PED_AS_GROUP_MEMBER, RobberC, Game.Player.Character.CurrentPedGroup);
                    Function.Call(Hash.SET_PED_COMBAT_ABILITY, RobberC, 100);
                }
            }

            if (Game.Player.IsAlive)
            {
           
            if (InHeist)
            {
                // HeistTime counts every live tick of the robbery, including the time before the
                // jammer point is reached.
                HeistTime++;
            }

            // Jammer step: holds the prop within 1 unit of the bank point at a Z rotation of 45,
            // keeps InHeist on, draws the marker within 30 units, and waits for the player within
            // 3 units of PaletoJammerPos.
            if (placedJammer)
            {
                // Props are found by distance, so whatever prop lies within 1 unit of this point
                // is the one turned here and in the later blocks.
                Prop[] y = World.GetNearbyProps(new Vector3(-104.6049f, 6473.4443f, 31.73f), 1);
                    if (y.Length > 0)
                    {
                        foreach (Prop Prop in y)
                        {
                            if (Prop != null)
                            {
                                Prop.Rotation = new Vector3(0f, 0f, 45);
                            }
                        }
                    }
               
                if (World.GetDistance(Game.Player.Character.Position, new Vector3(312.0821f, -283.3166f, 54)) < 3)
                {
                }

                InHeist = true;
                    if (World.GetDistance(Game.Player.Character.Position, PaletoJammerPos) < 30)
                    {
                        World.DrawMarker(MarkerType.VerticalCylinder, PaletoJammerPos, Vector3.Zero, Vector3.Zero,
                            new Vector3(1, 1, 2), System.Drawing.Color.Red);
                    }

                    // Reaching the jammer point plays the alarm from that point and clears
                    // placedJammer, so this branch runs once and the countdown starts on the next
                    // tick.
                    if (World.GetDistance(Game.Player.Character.Position, PaletoJammerPos) < 3)
                    {
                        Function.Call(Hash.PLAY_SOUND_FROM_COORD, Alarm_Sound, "Burglar_Bell", PaletoJammerPos.X,
                            PaletoJammerPos.Y, PaletoJammerPos.Z, "Generic_Alarms", 0, 0, 0);
                        placedJammer = false;
                        
                        // This second table replaces the one set in StartRobbery, so these shorter
                        // values are the ones the vault countdown actually uses.
                        if (Hackerskill == 0)
                            Waittime = 220;
                        if (Hackerskill == 1)
                            Waittime = 180;
                        if (Hackerskill == 2)
                            Waittime = 150;
                        if (Hackerskill == 3)
                            Waittime = 130;
                        if (Hackerskill == 4)
                            Waittime = 90;
                        if (Hackerskill == 5)
                            Waittime = 60;
                        // Cops arrive 30 steps into the countdown: with Hackerskill 0, Waittime is
                        // 220 and CopTime is 190.
                        CopTime = Waittime - 30;
                        DisplayHelpTextThisFrame("~y~ Lester ~w~ :ok the Thermite is eating through the lock!, defend the cops");
                        // The second help text follows the first after a 200 ms pause of this
                        // script.
                        Script.Wait(200);
                        DisplayHelpTextThisFrame("~y~ Lester ~w~ : Time untill Vault Opens : " + Waittime);
                        DefendingCops = true;
                        
                        Random ran = new Random();
                        // Random.Next's upper bound is exclusive, so MaxPay falls between
                        // 6,000,000 and 23,999,999.
                        MaxPay = ran.Next(6000000, 24000000);
                    }
            }

            // Countdown: keeps the prop shut, lowers Waittime once every 30 ticks, calls in the
            // cops when it reaches CopTime, and opens the vault at 0.
            if (DefendingCops)
            {
                    Prop[] y = World.GetNearbyProps(new Vector3(-104.6049f, 6473.4443f, 31.73f), 1);
                    if (y.Length > 0)
                {
                    foreach (Prop Prop in y)
                    {
                        if (Prop != null)
                        {
                            Prop.Rotation = new Vector3(0f, 0f, 45);
                        }
                    }
                }

                // With Waittime 220 the vault opens after 220 * 30 = 6600 ticks; with Waittime 60
                // after 1800.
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
                        // From CopTime downward the wanted level is set to 4 on every step, while
                        // the SWAT spawn happens only on the step equal to CopTime.
                        if (Waittime <= CopTime)
                        {
                            if (Waittime == CopTime)
                            {
                                UI.Notify("~y~ Lester ~w~ : Alarm has been triggered!, cops are on their way!");
                                {
                                    // Nine SWAT peds with carbines spawn within 10 units of a
                                    // fixed point and run to the bank blip; they are added to Peds
                                    // so Dispose deletes them.
                                    for (int i = 0; i < 9; i++)
                                    {
                                        Ped Cop = World.CreatePed(PedHash.Swat01SMY,
                                            new Vector3(-169.803f, 6427.34f, 31).Around(10),
                                            24);
                                        Cop.Weapons.Give(WeaponHash.CarbineRifle, 9999, true, true);
                                        Cop.Task.RunTo(Bank.Position, false);


                                        Peds.Add(Cop);
                                    }
                                }
                            }
                            Game.Player.WantedLevel = 4;
                        }

                        // The remaining count is shown once per step, right after Waittime drops.
                        DisplayHelpTextThisFrame("~y~ Lester ~w~: Time untill Vault Opens : " + Waittime);
                    }
                }

                // At 0 VaultOpen takes over; clearing DefendingCops stops both the countdown and
                // this block's prop hold.
                if (Waittime == 0)
                {
                    DefendingCops = false;
                    VaultOpen = true;

                    DisplayHelpTextThisFrame("~y~ Lester ~w~ : Ok head to the vault to grab the money!");
                }
            }

            // Vault step: the prop turns open by 0.25 degrees per tick while the player is within
            // 5 units and back the same way when further away, so going from 45 to 160 takes 460
            // ticks; the loot marker and grab follow.
            if (VaultOpen)
            {
                    if (World.GetDistance(Game.Player.Character.Position, new Vector3(-104.6049f, 6473.4443f, 31.73f)) <
                        5)
                    {
                        Prop[] y = World.GetNearbyProps(new Vector3(-104.6049f, 6473.4443f, 31.73f), 1);
                        if (y.Length > 0)
                        {
                            foreach (Prop Prop in y)
                            {
                                if (Prop != null)
                                {
                                    // The test comes before the turn, so the prop stops once past
                                    // 160, at 160.25.
                                    if (Prop.Rotation.Z <= 160)
                                    {
                                        Prop.Rotation = new Vector3(0f, 0f, Prop.Rotation.Z + 0.25f);
                                    }
                                }
                            }
                        }
                    }

                    if (World.GetDistance(Game.Player.Character.Position, new Vector3(-104.6049f, 6473.4443f, 31.73f)) >
                        5)
                    {
                        Prop[] y = World.GetNearbyProps(new Vector3(-104.6049f, 6473.4443f, 31.73f), 1);
                        if (y.Length > 0)
                        {
                            foreach (Prop Prop in y)
                            {
                                if (Prop != null)
                                {
                                    // Closing stops once it passes below 45, at 44.75.
                                    if (Prop.Rotation.Z >= 45)
                                    {
                                        Prop.Rotation = new Vector3(0f, 0f, Prop.Rotation.Z - 0.25f);
                                    }
                                }
                            }
                        }
                    }

                // Loot marker, drawn when the player is within 30 units of the loot point.
                if (World.GetDistance(Game.Player.Character.Position, new Vector3(-103.666f, 6477.78f, 30.5f)) < 30)
                {
                    World.DrawMarker(MarkerType.VerticalCylinder, new Vector3(-103.666f, 6477.78f, 30.5f),
                        Vector3.Zero, Vector3.Zero,
                        new Vector3(1, 1, 2), System.Drawing.Color.Red);
                }

                // Standing within 3 units of the loot point shows the cash secured so far and lets
                // Context add more.
                if (World.GetDistance(Game.Player.Character.Position, new Vector3(-103.666f, 6477.78f, 30.5f)) < 3)
                {
                    if (Hackerskill == 0)
                        Waittime = 270;
                    if (Hackerskill == 1)
                        Waittime = 250;
                    if (Hackerskill == 2)
                        Waittime = 225;
                    if (Hackerskill == 3)
                        Waittime = 200;
                    if (Hackerskill == 4)
                        Waittime = 170;
                    if (Hackerskill == 5)
                        Waittime = 130;


                    // The wanted level is set to 4 on every tick spent at the loot point.
                    Game.Player.WantedLevel = 4;
                    if (CurrentPay <= MaxPay)
                    {
                        DisplayHelpTextThisFrame("Press ~INPUT_CONTEXT~ to grab money, Cash Secured : $" +
                                                 CurrentPay.ToString("N"));
                    }

                    if (CurrentPay >= MaxPay)
                    {
                        DisplayHelpTextThisFrame("Press ~INPUT_CONTEXT~ to grab money, Cash Secured : $" +
                                                 CurrentPay.ToString("N") + " (MAX) ");
                    }

                    // IsControlPressed is true while the key is held, so each tick adds one grab
                    // followed by a 100 ms pause. The cap is checked before the add, so the final
                    // total can pass MaxPay by less than 125,000.
                    if (Game.IsControlPressed(2, GTA.Control.Context))
                    {
                        if (CurrentPay <= MaxPay)
                        {
                            // Each grab adds between 25,000 and 124,999.
                            Random ran = new Random();
                            CurrentPay += ran.Next(25000, 125000);
                            Script.Wait(100);
                            // The audio flag is turned on only for the cash sound and turned off
                            // right after.
                            GTA.Audio.SetAudioFlag("LoadMPData", true);
                            GTA.Audio.PlaySoundFrontend("LOCAL_PLYR_CASH_COUNTER_COMPLETE", "DLC_HEISTS_GENERAL_FRONTEND_SOUNDS");
                            GTA.Audio.SetAudioFlag("LoadMPData", false);
                        }
                        else
                        {
                        }
                    }

                    // The escape flag is set on every tick the player stands at the money marker;
                    // the notice shows only on the first.
                    if (!escapingcops)
                        UI.Notify(
                            "~y~ Lester ~w~ : Load up as much as you can and then head to the getaway car and escape the cops");
                    escapingcops = true;
                    // The route to the bank is switched off once the loot point is reached.
                    Bank.ShowRoute = false;
                }
            }

            // Escape: holds the prop at 169 degrees and waits for the wanted level to reach 0
            // before sending the player to the factory.
            if (escapingcops)
            {
                    Prop[] y = World.GetNearbyProps(new Vector3(-104.6049f, 6473.4443f, 31.73f), 1);
                    if (y.Length > 0)
                {
                    foreach (Prop Prop in y)
                    {
                        if (Prop != null)
                        {
                            Prop.Rotation = new Vector3(0f, 0f, 169);
                        }
                    }
                }

                // Losing the wanted level ends the escape on the same tick and starts the payout
                // step.
                if (Game.Player.WantedLevel == 0)
                {
                    DisplayHelpTextThisFrame("~y~ Lester ~w~ : go to the factory to get the money");
                    escapingcops = false;
                    HeadingtoFactory = true;
                }
            }

            // Payout step: the bank route stays off, and only with no wanted level is the factory
            // marker drawn and the 4-unit payout check made.
            if (HeadingtoFactory)
            {
                Bank.ShowRoute = false;
                if (Game.Player.WantedLevel == 0)
                    {
                        if (World.GetDistance(Game.Player.Character.Position, FactoryPos) < 100)
                        {
                            World.DrawMarker(MarkerType.VerticalCylinder, FactoryPos, Vector3.Zero, Vector3.Zero, new Vector3(6, 6, 2),
                                System.Drawing.Color.Red);
                        }
                        if (World.GetDistance(Game.Player.Character.Position, FactoryPos) < 4)
                        {
                            Function.Call(Hash._STOP_SOUND, Alarm_Sound);
                            // Component 9 on the player is changed for the robbery in StartRobbery
                            // and put back to 0 here, on failure and in Dispose.
                            Function.Call(Hash.SET_PED_COMPONENT_VARIATION, Game.Player.Character, 9, 0, 0, 1);

                            // CrewAlive starts at 1 to count the player, then adds one for each
                            // hired robber who is still alive.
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

                            // PlayerCut is the grabbed cash minus the crew cost: with 3,000,000
                            // grabbed and only a level-0 hacker it is 3,000,000 - 90,000 =
                            // 2,910,000, and a grab smaller than TotalCost gives a negative cut.
                            float PlayerCut = CurrentPay - TotalCost;

                            MissionScreen MissionScreen = new MissionScreen();
                            // MissionScreen.SetPass receives the cut and crew cost as whole
                            // numbers, the crew count and HeistTime before it is reset.
                            MissionScreen.SetPass("", (int)PlayerCut, (int)TotalCost, "The Player has died", CrewAlive,
                                HeistTime, 2);

                            HeistTime = 0;
                            // The bank peds, robbers and vehicles are deleted while the screen is
                            // faded out.
                            Game.FadeScreenOut(300);
                            Script.Wait(300);
                            foreach (Ped Ped in Guards)
                            {
                                if (Ped != null)
                                {
                                    Ped.Delete();
                                }
                            }

                            foreach (Ped Ped in Tellers)
                            {
                                if (Ped != null)
                                {
                                    Ped.Delete();
                                }
                            }

                            foreach (Ped Ped in Civs)
                            {
                                if (Ped != null)
                                {
                                    Ped.Delete();
                                }
                            }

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

                            if (GetawayCar != null)
                            {
                                GetawayCar.Delete();
                            }


                            GTA.Script.Wait(300);
                            Game.FadeScreenIn(300);
                            DisplayHelpTextThisFrame("~y~ Lester ~w~ : Paleto Heist #2 Complete");

                            InHeist = false;

                            // The cut is truncated to an int and added to the player's money,
                            // which lowers the money when the cut is negative.
                            Game.Player.Money += (int)PlayerCut;
                            HeadingtoFactory = false;
                            VaultOpen = false;
                            // The stage goes back to 1 and is saved, so the next visit to the
                            // start point begins with scouting again.
                            HeistStage = 1;
                            Config.SetValue<int>("PALETOJOB", "HeistStage", HeistStage);
                            Config.Save();
                            UI.Notify("~b~ Heist Complete ~w~");

                            UI.Notify("~b~ Player Cut ~w~ : $" + PlayerCut.ToString("N"));
                            UI.Notify("~b~ Crew Cut ~w~ : $" + TotalCost.ToString("N"));
                        }
                    }
                }
            }

            // Failure cleanup runs only while InHeist is true, so dying before the robbery starts
            // leaves the stage state alone; InHeist is cleared first, so the cleanup runs once per
            // death.
            if (!Game.Player.IsAlive)
            {
                if (InHeist)
                {
                        Function.Call(Hash._STOP_SOUND, Alarm_Sound);
                        Function.Call(Hash.SET_PED_COMPONENT_VARIATION, Game.Player.Character, 9, 0, 0, 1);

                    InHeist = false;
                        Game.FadeScreenOut(300);
                    Script.Wait(300);
                    foreach (Ped Ped in Guards)
                    {
                        if (Ped != null)
                        {
                            Ped.Delete();
                        }
                    }

                    foreach (Ped Ped in Tellers)
                    {
                        if (Ped != null)
                        {
                            Ped.Delete();
                        }
                    }

                    foreach (Ped Ped in Civs)
                    {
                        if (Ped != null)
                        {
                            Ped.Delete();
                        }
                    }

                    if (GetawayCar != null)
                    {
                        GetawayCar.Delete();
                    }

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

                    GTA.Script.Wait(300);
                    Game.FadeScreenIn(300);

                    // The robbery flags are cleared so no robbery block acts on the ticks after
                    // the failure.
                    placedJammer = false;
                    DefendingCops = false;
                    HeadingtoFactory = false;
                    escapingcops = false;
                    VaultOpen = false;
                   
                    DisplayHelpTextThisFrame("~y~ Lester ~w~ : Paleto Heist #2 Failed");
                        // Pauses this script for 20 seconds before the fail notice and the mission
                        // screen.
                        Script.Wait(20000);
                    UI.Notify("~b~ The Paleto Heist was failed!~w~");
                    MissionScreen MissionScreen = new MissionScreen();
                    // HeistTime is reset once SetFail has read it.
                    MissionScreen.SetFail("", 0, 0, "you Died!", 0, HeistTime, 2);
                    HeistTime = 0;
                }
            }


            // Delivery check: the marker shows within 100 units; within 3 units the player must be
            // in a vehicle and press Context to save it.
            if (LookingForVehicle)
            {
                if (World.GetDistance(Game.Player.Character.Position, DeliveryLoc) < 100)
                {
                    World.DrawMarker(MarkerType.VerticalCylinder, DeliveryLoc, Vector3.Zero, Vector3.Zero,
                        new Vector3(6, 6, 2),
                        System.Drawing.Color.Red);
                    if (World.GetDistance(Game.Player.Character.Position, DeliveryLoc) < 3)
                    {
                        if (Game.Player.Character.CurrentVehicle != null)
                        {
                                DisplayHelpTextThisFrame(
                                    "Press ~INPUT_CONTEXT~ to use this vehicle in the Paleto Heist");

                            // IsControlJustPressed fires once per press, so the car is saved and
                            // the stage written once.
                            if (Game.IsControlJustPressed(2, GTA.Control.Context))
                            {
                                DisplayHelpTextThisFrame(
                                    "~y~ Lester ~w~ : Ok good, we can finaly move on the bank  ~y~|| Mission Complete ||~w~");
                                this.SaveCar.LoadIniFile(@"scripts//Payday_GetawayCar.ini");
                                this.SaveCar.Save();
                                UI.Notify("~y~ Lester ~w~ : Ok we will use this car in the Paleto Heist");
                                // Stage 4 is saved only after SaveCar has written the current
                                // vehicle, so the later StartRobbery spawn reads the car chosen
                                // here.
                                HeistStage = 4;
                                Config.SetValue<int>("PALETOJOB", "HeistStage", HeistStage);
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
                                DisplayHelpTextThisFrame(
                                    "~y~ Lester ~w~ : You need a vehicle for the Paleto Heist, deliver one here");
                        }
                    }
                }
            }


            // Convoy step: a delivery check while the thermite is held, then the thermite truck's
            // handling; if TruckB is destroyed the step ends and stage 2 is saved again.
            if (ConvoyActive)
            {
                if (GotThermite)
                {
                    // Within 100 units of the factory: with no wanted level the marker is drawn
                    // and arriving within 5 units saves stage 3; with a wanted level the player is
                    // told to lose the cops.
                    if (World.GetDistance(Game.Player.Character.Position, FactoryPos) < 100)
                    {
                        if (Game.Player.WantedLevel == 0)
                        {
                            if (World.GetDistance(Game.Player.Character.Position, FactoryPos) < 100)
                            {
                                World.DrawMarker(MarkerType.VerticalCylinder, FactoryPos, Vector3.Zero, Vector3.Zero,
                                    new Vector3(6, 6, 2),
                                    System.Drawing.Color.Red);
                            }

                            if (World.GetDistance(Game.Player.Character.Position, FactoryPos) < 5)
                            {
                                    DisplayHelpTextThisFrame(
                                        "~y~ Lester ~w~ : Ok good, all we need now is a getaway car  ~y~|| Mission Complete ||~w~");
                                    UI.Notify(
                                        "~y~ Lester ~w~  : Ok good, we can start planning out the heist  ~y~|| Mission Complete ||~w~");
                                // Clearing ConvoyActive stops the whole convoy block, so the
                                // trucks deleted below are not touched again.
                                ConvoyActive = false;
                                GotThermite = false;
                                HeistStage = 3;
                                Config.SetValue<int>("PALETOJOB", "HeistStage", HeistStage);
                                Config.Save();
                                // All convoy peds, and any other peds in Peds, are deleted along
                                // with the three trucks.
                                foreach (Ped Ped in Peds)
                                {
                                    if (Ped != null)
                                    {
                                        Ped.Delete();
                                    }
                                }

                                if (TruckA != null)
                                {
                                    TruckA.Delete();
                                }

                                if (TruckB != null)
                                {
                                    TruckB.Delete();
                                }

                                if (TruckC != null)
                                {
                                    TruckC.Delete();
                                }
                            }
                        }
                        else
                        {
                                DisplayHelpTextThisFrame(
                                    "~y~ Lester ~w~ : Lose the cops!");
                            }
                    }
                }


                if (TruckB != null)
                {
                    if (TruckB.IsAlive)
                    {
                        // Near the thermite truck, seats 0 to 2 of each escort (the passenger and
                        // rear seats) turn hostile and attack the player once their truck slows to
                        // a speed of 20 or less; this is applied again on every tick.
                        if (World.GetDistance(Game.Player.Character.Position, TruckB.Position) < 100)
                        {
                            for (int seat = 0; seat < 3; seat++)
                            {
                                if (TruckA.Speed > 20)
                                {
                                }
                                else
                                {
                                    int hate =
                                        Function.Call<int>(Hash.GET_HASH_KEY, "HATES_PLAYER");
                                    Function.Call(Hash.SET_PED_RELATIONSHIP_GROUP_HASH,
                                        TruckA.GetPedOnSeat((VehicleSeat) seat),
                                        hate);
                                    Function.Call(Hash.SET_PED_COMBAT_ATTRIBUTES, TruckA.GetPedOnSeat((VehicleSeat) seat), 0, 0);


                                    TruckA.GetPedOnSeat((VehicleSeat) seat).Task
                                        .FightAgainst(Game.Player.Character);
                                }
                            }

                            for (int seat = 0; seat < 3; seat++)
                            {
                                if (TruckC.Speed > 20)
                                {
                                }
                                else
                                {
                                    int hate =
                                        Function.Call<int>(Hash.GET_HASH_KEY, "HATES_PLAYER");
                                    Function.Call(Hash.SET_PED_RELATIONSHIP_GROUP_HASH,
                                        TruckC.GetPedOnSeat((VehicleSeat) seat),
                                        hate);
                                    Function.Call(Hash.SET_PED_COMBAT_ATTRIBUTES, TruckC.GetPedOnSeat((VehicleSeat) seat), 0, 0);


                                    TruckC.GetPedOnSeat((VehicleSeat) seat).Task
                                        .FightAgainst(Game.Player.Character);
                                }
                            }

                            if (!TriggerUINotify)
                            {
                                TriggerUINotify = true;
                                UI.Notify(
                                    "~y~ Lester ~w~ : Stop the Barracks and retrieve the Thermite from the back!");
                            }
                        }


                        // Pickup point: 5 units behind and 1 unit below the truck's centre in the
                        // truck's own frame, offered only while the truck is stopped or slower
                        // than 5.
                        if (TruckB.IsStopped || TruckB.Speed < 5)
                        {
                            Vector3 VectorPos = TruckB.GetOffsetInWorldCoords(new Vector3(0, -5, -1));
                            if (!GotThermite)
                            {
                                if (World.GetDistance(Game.Player.Character.Position, TruckB.Position) < 10)
                                {
                                    World.DrawMarker(MarkerType.VerticalCylinder, VectorPos, Vector3.Zero, Vector3.Zero,
                                        new Vector3(1, 1, 1),
                                        System.Drawing.Color.Red);
                                    // Within 3 units of that point the thermite is taken once, and
                                    // the wanted level is set to 4 for the trip back.
                                    if (World.GetDistance(Game.Player.Character.Position, VectorPos) < 3)
                                    {
                                        GotThermite = true;
                                        UI.Notify(
                                            "~y~ Lester ~w~ : Good! that is Thermite we need!, escape the cops and return to the factory");
                                        Game.Player.WantedLevel = 4;
                                    }
                                }
                            }
                        }


                        // On every tick the escorts are re-tasked to follow TruckB's current
                        // position; a truck within 60 units of a waypoint is re-tasked toward the
                        // next one later in the same tick.
                        if (TruckC != null)
                        {
                            TruckC.GetPedOnSeat(VehicleSeat.Driver).Task.DriveTo(TruckC, TruckB.Position, 60, 60);
                        }

                        if (TruckA != null)
                        {
                            TruckA.GetPedOnSeat(VehicleSeat.Driver).Task.DriveTo(TruckA, TruckB.Position, 60, 60);
                        }


                        // Waypoint loop: near PointB a truck goes to PointC, near PointC to
                        // PointA, and near PointA to PointB; the checks run in this order, so a
                        // truck near more than one point keeps the last matching task.
                        if (World.GetDistance(TruckA.Position, PointB) < 60)
                        {
                            TruckA.GetPedOnSeat(VehicleSeat.Driver).Task.DriveTo(TruckA, PointC, 60, 160);
                        }

                        if (World.GetDistance(TruckA.Position, PointC) < 60)
                        {
                            TruckA.GetPedOnSeat(VehicleSeat.Driver).Task.DriveTo(TruckA, PointA, 60, 160);
                        }

                        if (World.GetDistance(TruckA.Position, PointA) < 60)
                        {
                            TruckA.GetPedOnSeat(VehicleSeat.Driver).Task.DriveTo(TruckA, PointB, 60, 160);
                        }


                        if (World.GetDistance(TruckC.Position, PointB) < 60)
                        {
                            TruckC.GetPedOnSeat(VehicleSeat.Driver).Task.DriveTo(TruckC, PointC, 60, 160);
                        }

                        if (World.GetDistance(TruckC.Position, PointC) < 60)
                        {
                            TruckC.GetPedOnSeat(VehicleSeat.Driver).Task.DriveTo(TruckC, PointA, 60, 160);
                        }

                        if (World.GetDistance(TruckC.Position, PointA) < 60)
                        {
                            TruckC.GetPedOnSeat(VehicleSeat.Driver).Task.DriveTo(TruckC, PointB, 60, 160);
                        }


                        if (World.GetDistance(TruckB.Position, PointB) < 60)
                        {
                            TruckB.GetPedOnSeat(VehicleSeat.Driver).Task.DriveTo(TruckB, PointC, 60, 160);
                        }

                        if (World.GetDistance(TruckB.Position, PointC) < 60)
                        {
                            TruckB.GetPedOnSeat(VehicleSeat.Driver).Task.DriveTo(TruckB, PointA, 60, 160);
                        }

                        if (World.GetDistance(TruckB.Position, PointA) < 60)
                        {
                            TruckB.GetPedOnSeat(VehicleSeat.Driver).Task.DriveTo(TruckB, PointB, 60, 160);
                        }
                    }
                    else
                    {
                            // TruckB destroyed: the convoy ends, its peds and trucks are deleted,
                            // and stage 2 is saved so a new convoy can be set up from the start
                            // point.
                            if (ConvoyActive)
                            {

                            ConvoyActive = false;
                            GotThermite = false;
                                UI.Notify(
                                    "~y~ Lester ~w~  : We needed that Thermite! Ill see if i can find another convoy  ~y~|| Mission Complete ||~w~");
                                ConvoyActive = false;
                                GotThermite = false;
                                HeistStage = 2;
                                Config.SetValue<int>("PALETOJOB", "HeistStage", HeistStage);
                                Config.Save();
                                foreach (Ped Ped in Peds)
                                {
                                    if (Ped != null)
                                    {
                                        Ped.Delete();
                                    }
                                }

                                if (TruckA != null)
                                {
                                    TruckA.Delete();
                                }

                                if (TruckB != null)
                                {
                                    TruckB.Delete();
                                }

                                if (TruckC != null)
                                {
                                    TruckC.Delete();
                                }
                            }
                    }
                }
            }

            // Scouting return: reaching the factory after the vans have arrived deletes Lester and
            // saves stage 2.
            if (headingbacktofactory)
            {
                if (World.GetDistance(Game.Player.Character.Position, FactoryPos) < 100)
                {
                    World.DrawMarker(MarkerType.VerticalCylinder, FactoryPos, Vector3.Zero, Vector3.Zero,
                        new Vector3(6, 6, 2),
                        System.Drawing.Color.Red);
                }

                if (World.GetDistance(Game.Player.Character.Position, FactoryPos) < 5)
                {
                        DisplayHelpTextThisFrame(
                            "~y~ Lester ~w~ :Ok good, we can start planning out the heist  ~y~|| Mission Complete ||~w~");
                        if (Lester != null)
                    {
                        Lester.Delete();
                    }

                    headingbacktofactory = false;
                    HeistStage = 2;
                    Config.SetValue<int>("PALETOJOB", "HeistStage", HeistStage);
                    Config.Save();
                }
            }


            // While both vans exist and the player is in a vehicle, every other vehicle within 100
            // units of either van is deleted on each tick, together with its driver, passenger and
            // left-rear peds, unless it is the player's current or last vehicle.
            if (PatrolCar1 != null && PatrolCar2 != null)
            {
                Vector3 van1Pos = PatrolCar1.Position;
                Vector3 van2Pos = PatrolCar2.Position;
                Vehicle[] Vehicle3 = World.GetNearbyVehicles(van1Pos, 100);
                for (int i = 0; i < Vehicle3.Length; i++)
                {
                    bool notPlayersStolenCar = !Vehicle3[i].IsStolen ||
                                      Vehicle3[i] != Game.Player.Character.CurrentVehicle;
                    if (notPlayersStolenCar)
                    {
                        Vehicle Vehicle = Vehicle3[i];
                        if (Vehicle != PatrolCar1 && Vehicle != PatrolCar2)
                        {
                            if (Game.Player.Character.CurrentVehicle != null)
                            {
                                if (Vehicle != Game.Player.Character.CurrentVehicle)
                                {
                                    if (Vehicle != Game.Player.Character.LastVehicle)
                                    {
                                        if (Vehicle
                                                .GetPedOnSeat(VehicleSeat
                                                    .Driver) !=
                                            null)
                                        {
                                            Vehicle
                                                .GetPedOnSeat(VehicleSeat
                                                    .Driver)
                                                .Delete();
                                        }

                                        if (Vehicle
                                                .GetPedOnSeat(VehicleSeat
                                                    .Passenger)
                                            != null)
                                        {
                                            Vehicle
                                                .GetPedOnSeat(VehicleSeat
                                                    .Passenger)
                                                .Delete();
                                        }

                                        if (Vehicle
                                                .GetPedOnSeat(VehicleSeat
                                                    .Driver) !=
                                            null)
                                        {
                                            Vehicle
                                                .GetPedOnSeat(VehicleSeat
                                                    .Driver)
                                                .Delete();
                                        }

                                        if (Vehicle
                                                .GetPedOnSeat(VehicleSeat
                                                    .LeftRear) !=
                                            null)
                                        {
                                            Vehicle
                                                .GetPedOnSeat(VehicleSeat
                                                    .LeftRear)
                                                .Delete();
                                        }

                                        Vehicle3[i].Delete();
                                    }
                                }
                            }
                        }
                    }
                }

                Vehicle[] Vehicle4 = World.GetNearbyVehicles(van2Pos, 100);
                for (int j = 0; j < Vehicle4.Length; j++)
                {
                    bool notPlayersStolenCar = !Vehicle4[j].IsStolen ||
                                      Vehicle4[j] != Game.Player.Character.CurrentVehicle;
                    if (notPlayersStolenCar)
                    {
                        Vehicle Vehicle2 = Vehicle4[j];
                        if (Vehicle2 != PatrolCar1 && Vehicle2 != PatrolCar2)
                        {
                            if (Game.Player.Character.CurrentVehicle != null)
                            {
                                if (Vehicle2 != Game.Player.Character.CurrentVehicle)
                                {
                                    if (Vehicle2 != Game.Player.Character.LastVehicle)
                                    {
                                        if (Vehicle2
                                                .GetPedOnSeat(VehicleSeat
                                                    .Driver) !=
                                            null)
                                        {
                                            Vehicle2
                                                .GetPedOnSeat(VehicleSeat
                                                    .Driver)
                                                .Delete();
                                        }

                                        if (Vehicle2
                                                .GetPedOnSeat(VehicleSeat
                                                    .Passenger)
                                            != null)
                                        {
                                            Vehicle2
                                                .GetPedOnSeat(VehicleSeat
                                                    .Passenger)
                                                .Delete();
                                        }

                                        if (Vehicle2
                                                .GetPedOnSeat(VehicleSeat
                                                    .Driver) !=
                                            null)
                                        {
                                            Vehicle2
                                                .GetPedOnSeat(VehicleSeat
                                                    .Driver)
                                                .Delete();
                                        }

                                        if (Vehicle2
                                                .GetPedOnSeat(VehicleSeat
                                                    .LeftRear) !=
                                            null)
                                        {
                                            Vehicle2
                                                .GetPedOnSeat(VehicleSeat
                                                    .LeftRear)
                                                .Delete();
                                        }

                                        Vehicle4[j].Delete();
                                    }
                                }
                            }
                        }
                    }
                }
            }


            if (PatrolCar1 != null && PatrolCar2 != null)
            {
                // Once the first van reaches the bank, both vans are sent to the drop-off point
                // and the scouting step ends with a trip back to the factory. PatrolCarInitiated
                // stops this from firing again.
                if (World.GetDistance(PatrolCar1.Position, PaletoBankMarker) < 30)
                {
                    if (PatrolCarInitiated)
                    {
                        PatrolCar1.GetPedOnSeat(VehicleSeat.Driver).Task
                            .DriveTo(PatrolCar1, PatrolCarDeletePos1, 30, 80);
                        PatrolCar2.
                            GetPedOnSeat(VehicleSeat.Driver).Task
                            .DriveTo(PatrolCar2, PatrolCarDeletePos1, 30, 80);
                        PatrolCarInitiated = false;

                            DisplayHelpTextThisFrame(
                                "~y~ Lester ~w~ : ok looks like there is going to be some serious heat in this one, head back to the factory, and ill think it over");
                        headingbacktofactory = true;
                        if (Bank != null)
                        {
                            Bank.Remove();
                        }
                    }
                }
            }

            // Once sent there, each van is deleted within 70 units of its drop-off point and its
            // field cleared, which ends the cleanup block above. The drop-off lies 110 units from
            // the first van's spawn, so it is not checked on the way in.
            if (PatrolCar2 != null && !PatrolCarInitiated && World.GetDistance(PatrolCar2.Position, PatrolCarDeletePos2) < 70)
            {
                PatrolCar2.Delete();
                PatrolCar2 = null;
            }

            if (PatrolCar1 != null && !PatrolCarInitiated && World.GetDistance(PatrolCar1.Position, PatrolCarDeletePos1) < 70)
            {
                PatrolCar1.Delete();
                PatrolCar1 = null;
            }

           
            if (World.GetDistance(Game.Player.Character.Position, PaletoBankMarker) < 5)
            {

                if (TriggerPatrol2)
                {
                    // Two Riot vans, each filled with eight SWAT peds, spawn on streets away from
                    // the bank and drive to it; their peds join Peds, and every ped in Peds,
                    // including any from earlier setups, is then given a carbine.
                    PatrolCar1 = World.CreateVehicle(VehicleHash.Riot, new Vector3(-412.5f, 6236.13f, 31));
                    PatrolCar1.CreatePedOnSeat(VehicleSeat.Driver, PedHash.Swat01SMY);
                    PatrolCar1.CreatePedOnSeat(VehicleSeat.Passenger, PedHash.Swat01SMY);
                    PatrolCar1.CreatePedOnSeat(VehicleSeat.LeftRear, PedHash.Swat01SMY);
                    PatrolCar1.CreatePedOnSeat(VehicleSeat.RightRear, PedHash.Swat01SMY);
                    PatrolCar1.CreatePedOnSeat(VehicleSeat.ExtraSeat1, PedHash.Swat01SMY);
                    PatrolCar1.CreatePedOnSeat(VehicleSeat.ExtraSeat2, PedHash.Swat01SMY);
                    PatrolCar1.CreatePedOnSeat(VehicleSeat.ExtraSeat3, PedHash.Swat01SMY);
                    PatrolCar1.CreatePedOnSeat(VehicleSeat.ExtraSeat4, PedHash.Swat01SMY);
                    Peds.Add(PatrolCar1.GetPedOnSeat(VehicleSeat.Driver));
                    Peds.Add(PatrolCar1.GetPedOnSeat(VehicleSeat.Passenger));
                    Peds.Add(PatrolCar1.GetPedOnSeat(VehicleSeat.LeftRear));
                    Peds.Add(PatrolCar1.GetPedOnSeat(VehicleSeat.RightRear));
                    Peds.Add(PatrolCar1.GetPedOnSeat(VehicleSeat.ExtraSeat1));
                    Peds.Add(PatrolCar1.GetPedOnSeat(VehicleSeat.ExtraSeat2));
                    Peds.Add(PatrolCar1.GetPedOnSeat(VehicleSeat.ExtraSeat3));
                    Peds.Add(PatrolCar1.GetPedOnSeat(VehicleSeat.ExtraSeat4));
                    PatrolCar1.PlaceOnNextStreet();
                    PatrolCar1.GetPedOnSeat(VehicleSeat.Driver).Task.DriveTo(PatrolCar1,
                        PaletoBankMarker,
                        30, 200, 786468);
                    PatrolCar2 = World.CreateVehicle(VehicleHash.Riot, new Vector3(665.953f, 6524.64f, 28));
                    PatrolCar2.CreatePedOnSeat(VehicleSeat.Driver, PedHash.Swat01SMY);
                    PatrolCar2.CreatePedOnSeat(VehicleSeat.Passenger, PedHash.Swat01SMY);
                    PatrolCar2.CreatePedOnSeat(VehicleSeat.LeftRear, PedHash.Swat01SMY);
                    PatrolCar2.CreatePedOnSeat(VehicleSeat.RightRear, PedHash.Swat01SMY);
                    PatrolCar2.CreatePedOnSeat(VehicleSeat.ExtraSeat1, PedHash.Swat01SMY);
                    PatrolCar2.CreatePedOnSeat(VehicleSeat.ExtraSeat2, PedHash.Swat01SMY);
                    PatrolCar2.CreatePedOnSeat(VehicleSeat.ExtraSeat3, PedHash.Swat01SMY);
                    PatrolCar2.CreatePedOnSeat(VehicleSeat.ExtraSeat4, PedHash.Swat01SMY);
                    Peds.Add(PatrolCar2.GetPedOnSeat(VehicleSeat.Driver));
                    Peds.Add(PatrolCar2.GetPedOnSeat(VehicleSeat.Passenger));
                    Peds.Add(PatrolCar2.GetPedOnSeat(VehicleSeat.LeftRear));
                    Peds.Add(PatrolCar2.GetPedOnSeat(VehicleSeat.RightRear));
                    Peds.Add(PatrolCar2.GetPedOnSeat(VehicleSeat.ExtraSeat1));
                    Peds.Add(PatrolCar2.GetPedOnSeat(VehicleSeat.ExtraSeat2));
                    Peds.Add(PatrolCar2.GetPedOnSeat(VehicleSeat.ExtraSeat3));
                    Peds.Add(PatrolCar2.GetPedOnSeat(VehicleSeat.ExtraSeat4));

                    PatrolCar2.PlaceOnNextStreet();
                    PatrolCar2.GetPedOnSeat(VehicleSeat.Driver).Task
                        .DriveTo(PatrolCar2, PaletoBankMarker,
                            30, 200, 786468);
                    // Marks the vans as on their way in, which enables the arrival check and holds
                    // off the drop-off deletion.
                    PatrolCarInitiated = true;
                    PatrolCar1.AddBlip();
                    PatrolCar1.CurrentBlip.Sprite = (BlipSprite)42;
                    PatrolCar2.AddBlip();
                    PatrolCar2.CurrentBlip.Sprite = (BlipSprite)42;
                    TriggerPatrol2 = false;

                    // Weapons are handed out after both vans are filled, so all sixteen new peds
                    // are armed.
                    foreach (Ped Ped in Peds)
                    {
                        if (Ped != null)
                        {
                            Ped.Weapons.Give(WeaponHash.CarbineRifle, 9999, true, true);
                        }
                    }

                    DisplayHelpTextThisFrame(
                        "~y~ Lester ~w~ : Ok looks like it is a big bank, let see what kind of responce we get from the cops");
                }
            }


            // Bank marker for the scouting step, drawn when the player is within 100 units of the
            // bank.
            if (PatrolCar)
            {
                if (World.GetDistance(Game.Player.Character.Position, PaletoBankMarker) < 100)
                {
                    World.DrawMarker(MarkerType.VerticalCylinder, PaletoBankMarker, Vector3.Zero,
                        Vector3.Zero, new Vector3(6, 6, 2),
                        System.Drawing.Color.Red);
                    }
            }
           
        }

	
        #region Other Methods

        private void OnKeyDown(object sender, KeyEventArgs e)
        {
         
        }



        
        #endregion
        
        /// <summary>
        /// Cleans up when the script is disposed: stops the alarm if it is still playing, releases
        /// the sound ID, resets player component 9, and deletes Lester, the bank peds, the getaway
        /// car, the delivery blip, the convoy and patrol peds and vehicles, and the bank blip.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                // The alarm is stopped only when HAS_SOUND_FINISHED reports it still playing; the
                // ID is released either way.
                if (!(Function.Call<bool>(Hash.HAS_SOUND_FINISHED, Alarm_Sound)))
                {
                    Function.Call(Hash._STOP_SOUND, Alarm_Sound);
                }
                Function.Call(Hash.RELEASE_SOUND_ID, Alarm_Sound);

                if (Lester != null)
                {
                    Lester.Delete();
                }

                Function.Call(Hash.SET_PED_COMPONENT_VARIATION, Game.Player.Character, 9, 0, 0, 1);
                
                foreach (Ped Ped in Guards)
                {
                    if (Ped != null)
                    {
                        Ped.Delete();
                    }
                }

                foreach (Ped Ped in Tellers)
                {
                    if (Ped != null)
                    {
                        Ped.Delete();
                    }
                }

                foreach (Ped Ped in Civs)
                {
                    if (Ped != null)
                    {
                        Ped.Delete();
                    }
                }


                if (GetawayCar != null)
                {
                    GetawayCar.Delete();
                }

        
                if (DeliveryPoint != null)
                {
                    DeliveryPoint.Remove();
                }

                // Peds holds the convoy crews, the cop wave and the van crews, so this one loop
                // deletes all of them.
                foreach (Ped Ped in Peds)
                {
                    if (Ped != null)
                    {
                        Ped.Delete();
                    }
                }

                if (TruckA != null)
                {
                    TruckA.Delete();
                }

                if (TruckB != null)
                {
                    TruckB.Delete();
                }

                if (TruckC != null)
                {
                    TruckC.Delete();
                }

                if (PatrolCar2 != null)
                {
                    PatrolCar2.Delete();
                }

                if (PatrolCar1 != null)
                {
                    PatrolCar1.Delete();
                }

              
                if (Bank != null)
                {
                    Bank.Remove();
                }
            }

        }
    }
}
#endregion
