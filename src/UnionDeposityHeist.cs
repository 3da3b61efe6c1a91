/*
 * Builds the crew-setup menu for a Union Depository heist and keeps the heist's state as fields
 * shared across the partial class. The constructor wires the Tick and KeyDown handlers, sets a 1
 * ms tick interval, and creates a menu pool with a main menu and a "Start Heist" submenu. It then
 * reads saved progress from scripts//Payday.ini and adds the Crew Setup submenu beneath that
 * submenu. Changing a list entry reprices the crew and refreshes the CrewCut line. Selecting Start
 * turns the menu indexes into skill numbers and hands control to StartRobbery.
 */
using NativeUI;
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using GTA;
using GTA.Math;
using GTA.Native;

namespace ThePayday
{
    partial class UnionDeposityHeist : Script
    {
        /// <summary>
        /// Holds the settings loaded by LoadIniFile; it stays null if ScriptSettings.Load throws.
        /// </summary>
        ScriptSettings Config;

        /// <summary>
        /// Saved heist progress: LoadIniFile replaces the 0 default with the UNION_DEPOSITORY
        /// HeistStage key when that key is present.
        /// </summary>
        public int HeistStage = 0;

        public bool HasntFailed = false;
        public bool missionCompleteYet = false;

        public Blip Bank;
        public Blip InsurgentBlip;
        public Vehicle Insurgent;
        public Blip KurumaBlip;
        public Vehicle Kuruma;
        public Vehicle Riot1;
        public Vehicle Riot2;
        public Vehicle Riot3;
        public Vehicle Riot4;
        public int VaultDoorTimer = 0;
        public bool triggerPatrol = false;

        public Vehicle PatrolCar;
        public Vehicle PatrolCar1;
        public Vehicle PatrolCar2;

        public Ped TargetPed;
        public bool PatrolCarInitiated = false;

        public bool headingbacktofactory = false;
        public bool SecuringJammer = false;
        public bool returningtofactory = false;
        public bool SecuringVehicle = false;
        public bool GotVehicle = false;
        public bool placedJammer = false;

        /// <summary>
        /// Default vehicle choice, overwritten from the ini VehicleChoosen key when that key
        /// exists.
        /// </summary>
        public string VehicleChoosen = "Kuruma";

        public bool WaitingForVaultdoortoOpen = false;
        public int Waittime = 0;

        public bool VaultOpen = false;

        public bool DefendingCops = false;

        public int timer = 0;

        public bool escapingcops = false;
        public bool HeadingtoFactory = false;

        public bool TriggerUINotify = false;

        /// <summary>
        /// Menus created through AddSubMenu are registered in this pool together with mainMenu.
        /// </summary>
        MenuPool modMenuPool;
        UIMenu mainMenu;

        /// <summary>
        /// The "Start Heist" submenu; SetupHeists hangs Crew Setup under it, so it must exist
        /// before SetupHeists runs.
        /// </summary>
        UIMenu Heists;
        public Ped RobberA;
        /// <summary>
        /// Skill levels are written when Start is chosen: 0 means the slot is "No AI", otherwise
        /// the value is the skill list index plus 1, so Poor is 1 and Juggernaut is 7.
        /// </summary>
        public int RobberAskill;
        public Ped RobberB;
        public int RobberBskill;
        public Ped RobberC;
        public int RobberCskill;

        /// <summary>
        /// Set on Start from the hacker list index and capped at 5, so Juggernaut (index 6) counts
        /// the same as Unbeatable.
        /// </summary>
        public int Hackerskill;
        /// <summary>
        /// Sum of HackerCost and the four TeamAI costs, refreshed on every list change and again on
        /// Start.
        /// </summary>
        public float TotalCost;

        public bool DoorALocked = false;
        public bool DoorBLocked = false;
        public bool FoundKeyCard = false;
        public bool DoorCLocked = false;
        public bool DoorDLocked = false;
        public bool GotKeyCard = false;

        public Ped Manager;
        public int HeistMission = 3;

        public Vector3 FactoryPos = new Vector3(718, -981, 22);

        public Vector3 BankMarker = new Vector3(-13.7145f, -687.805f, 32);
        public Vector3 FleecaJammerSpawn = new Vector3(455, -987, 25);
        public Vector3 JammerPos = new Vector3(-3.63722f, -687.673f, 15.1000004f);
        public Vector3 FleecaInsurgentSpawn = new Vector3(-1731.9f, 2838.0f, 33f);
        public Vector3 FleecaKurumaSpawn = new Vector3(-13.6239376f, -1067.72388f, 38);
        public Vector3 FleecaVaultDoor;

        public Vector3 PatrolCarDeletePos = new Vector3(515.366f, 83.88f, 95);

        public bool LockedDoors = false;

        public bool CivsAreFreakingOut;
        public int TargetingTime;

        public Blip DoorAblip;
        public Blip DoorBblip;
        public Blip DoorCblip;
        public Blip DoorDblip;

        /// <summary>
        /// Hacker price. The 3,500,000 default equals the price for list index 0, so the CrewCut
        /// line is correct before any choice is made.
        /// </summary>
        public float HackerCost = 3500000;
        /// <summary>
        /// Per-mate prices, 0 while a slot is "No AI". The crew menu never assigns TeamAI4Cost, so
        /// it adds 0 to every total the menu computes.
        /// </summary>
        public float TeamAI1Cost = 0;
        public float TeamAI2Cost = 0;
        public float TeamAI3Cost = 0;
        public float TeamAI4Cost = 0;

        public bool CreatedBlips;
        public Vector3 DoorLoc;
        public Vector3 VaultLoc;
        public bool InHeist = false;
        public Prop VaultDoor;

        public int MaxPay = 0;
        public int CurrentPay = 0;

        public bool CreateEnemy = false;
        public int JuggerNautTimer = 0;

        public int SwatTimer = 0;

        public List<Ped> Tellers = new List<Ped>();
        public List<Ped> Civs = new List<Ped>();
        /// <summary>
        /// Hostile peds kept in one list; SpawnPoliceJug appends each juggernaut it creates.
        /// </summary>
        public List<Ped> Guards = new List<Ped>();
        public List<Ped> Peds = new List<Ped>();
        public int BreachTimer = 0;

        public Vector3 DoorApos = new Vector3(233.12f, 215.95f, 105);
        public Vector3 DoorBPos = new Vector3(259.755f, 204.673294f, 105);
        public Vector3 DoorCPos = new Vector3(257.027f, 220.400299f, 105);
        public Vector3 DoorDPos = new Vector3(261.93f, 221.79f, 105);

       public int HeistTime = 0;
        public int HeistTimer = 0;
        public int FirstStage = 0;


        public Prop P = null;
        public Prop P2 = null;

        public int ENT_Used = 0;
        public bool GotPlans = false;
        public bool GotC4_1 = false;
        public bool GotC4_2 = false;
        public Prop Crate_1;
        public Prop Crate_2;
        public Vehicle ExBankPedVehicle;
        public bool LookingForVehicle = false;
        public Blip DeliveryPoint;
        public Vehicle GetawayCar;
        public bool C4_1Detonated = false;
        public bool C4_2Detonated = false;
        public Vehicle PlayerVehicle;
        public Prop C4_1 = null;
        public Prop C4_2 = null;
        public Blip C4_1Blip = null;
        public Blip C4_2Blip = null;
        public Camera Cam = null;
        public bool Detonated = false;
        public Prop VaultD;
        public bool TriggerVault = false;
        public bool VaultUnlocked = false;
        public bool DeletedElv2 = false;
        public bool DeletedElv1 = false;
        public bool CreateProps = false;
        public Vehicle Van1 = null;
        public Vehicle Van2 = null;
        public Vehicle Van3 = null;
        public int PoliceTimer = 0;
        public bool CreateSecondaryCops = false;
        public bool AtPosA = false;
        public bool AtPosB = false;
        public bool AtPosC = false;
        public SaveCar SaveCar = new SaveCar();

        public Vector3 Ent_FrontUp = new Vector3(-7.56f, -742.096f, 44);
        public Vector3 Ent_FrontDown = new Vector3(0.9095f, -741.010f, 31);
        public Vector3 Ent_Side = new Vector3(-88.82f, -661.114f, 35);
        public Vector3 Ent_Back = new Vector3(53.8223f, -642.084f, 31);
        public List<Vehicle> Veh = new List<Vehicle>();
        public Prop DrillDoorA;

        public Prop DrillDoorB;
        public Vector3 DeliveryLoc = new Vector3(692.4743f, -1004.749f, 21);
        public Vector3 Gen1 = new Vector3(64.6155f, -770.726f, 17);
        public Vector3 Gen2 = new Vector3(50.6583f, -776.297f, 17);
        public Vector3 CameraPos1 = new Vector3(72.588f, -781.2409f, 21);
        public float CameraRot1 = 39;
        public Vector3 CameraPos2 = new Vector3(1052.8889f, -287.90338f, 55);
        public float CameraRot2 = 64;
        public Vector3 ExplosivePos2 = new Vector3(1029.87073f, -264.4223f, 50f);
        public List<Vector3> AllTokens = new List<Vector3>();
        public List<float> TokenMarker = new List<float>();
        public List<float> TokenAmount = new List<float>();
        public List<float> TokenSize = new List<float>();
        public List<Prop> GoldTrayProps = new List<Prop>();
        public List<Prop> Spikes = new List<Prop>();

        /// <summary>
        /// Field initializers run before the constructor body, so a sound ID is reserved from the
        /// game as soon as the script object is built.
        /// </summary>
        public int Alarm_Sound = Function.Call<int>(Hash.GET_SOUND_ID);
        public Vector3 LesterSpawn = new Vector3(721.7867f, -977.5983f, 24f);
        public Ped Lester;

        public UnionDeposityHeist()
        {
            // OnTick runs on every script tick, and with Interval set to 1 the wait between ticks
            // is 1 ms.
            Tick += OnTick;
            KeyDown += OnKeyDown;
            Interval = 1;
            modMenuPool = new MenuPool();

            mainMenu = new UIMenu("The Payday Heists", "Select an Option");
            modMenuPool.Add(mainMenu);

            // AddSubMenu both creates the submenu and links it to mainMenu through a menu item.
            Heists = modMenuPool.AddSubMenu(mainMenu, "Start Heist");

            // Loaded before SetupHeists, so the saved values are in place before the crew menu
            // exists.
            LoadIniFile("scripts//Payday.ini");

            // Needs Heists to exist already, since Crew Setup is added beneath it.
            SetupHeists();

        }


        /// <summary>
        /// Builds the Crew Setup submenu and attaches the two handlers that price the crew and
        /// start the robbery. The handlers close over the items created here and compare item
        /// references, not text, to decide which branch runs.
        /// </summary>
        private void SetupHeists()
        {
            UIMenu CrewSetup = modMenuPool.AddSubMenu(Heists, "Crew Setup");

            // A two-entry toggle shared by the three mate slots: index 0 is "No AI" and index 1 is
            // "AI", which is why the handlers test Index == 1.
            List<dynamic> Action = new List<dynamic>();
            Action.Add("No AI");
            Action.Add("AI");

            // Seven levels indexed 0 to 6. Pricing squares the index, and Start maps the index to
            // skill numbers.
            List<dynamic> SkillLevel = new List<dynamic>();
            SkillLevel.Add("Poor");
            SkillLevel.Add("Average");
            SkillLevel.Add("Moderate");
            SkillLevel.Add("Semi-Pro");
            SkillLevel.Add("Pro");
            SkillLevel.Add("Unbeatable");
            SkillLevel.Add("Juggernaut");

            UIMenuListItem Hacker = new UIMenuListItem("Hacker Lvl : ", SkillLevel, 0);
            CrewSetup.AddItem(Hacker);

            // Separator rows are plain items, and selecting one matches no branch in OnItemSelect.
            UIMenuItem Border1 = new UIMenuItem("-----------------------------------------------------------");
            CrewSetup.AddItem(Border1);

            UIMenuListItem TeamMemberA = new UIMenuListItem("Team Mate 1  : ", Action, 0);
            CrewSetup.AddItem(TeamMemberA);
            UIMenuListItem TeamMemberASkill = new UIMenuListItem("Team Mate 1  Skill : ", SkillLevel, 0);
            CrewSetup.AddItem(TeamMemberASkill);
            UIMenuItem Border2 = new UIMenuItem("-----------------------------------------------------------");
            CrewSetup.AddItem(Border2);
            UIMenuListItem TeamMemberB = new UIMenuListItem("Team Mate 2  : ", Action, 0);
            CrewSetup.AddItem(TeamMemberB);
            UIMenuListItem TeamMemberBSkill = new UIMenuListItem("Team Mate 2  Skill : ", SkillLevel, 0);
            CrewSetup.AddItem(TeamMemberBSkill);
            UIMenuItem Border3 = new UIMenuItem("-----------------------------------------------------------");
            CrewSetup.AddItem(Border3);
            UIMenuListItem TeamMemberC = new UIMenuListItem("Team Mate 3  : ", Action, 0);
            CrewSetup.AddItem(TeamMemberC);
            UIMenuListItem TeamMemberCSkill = new UIMenuListItem("Team Mate 3  Skill : ", SkillLevel, 0);
            CrewSetup.AddItem(TeamMemberCSkill);
            UIMenuItem Border4 = new UIMenuItem("-----------------------------------------------------------");
            CrewSetup.AddItem(Border4);
            // The initial text uses the field defaults, so it reads 3,500,000.00 under the "N"
            // format (two decimals, culture group separators) until a list changes.
            UIMenuItem CrewCut = new UIMenuItem("CrewCut : $" + (HackerCost + TeamAI1Cost + TeamAI2Cost + TeamAI3Cost + TeamAI4Cost).ToString("N"));
            CrewSetup.AddItem(CrewCut);
            UIMenuItem Start = new UIMenuItem("Start");
            CrewSetup.AddItem(Start);

            // Fires when any list's index changes. Each branch reprices only the slot whose toggle
            // or skill list changed, then rebuilds TotalCost and the CrewCut text from all five
            // costs.
            CrewSetup.OnListChange += delegate (UIMenu sender, UIMenuListItem item, int index)
            {

                if (item == TeamMemberCSkill || item == TeamMemberC)
                {
                    // A mate is priced while that slot is set to "AI"; switching a slot back to
                    // "No AI" sets its cost to 0.
                    if (TeamMemberC.Index == 1)
                    {
                        if (TeamMemberCSkill.Index != 0)
                        {
                            // The price is base + base * index² / 10, computed in int before it is
                            // stored as float, and the division is exact because 4,250,000 is a
                            // multiple of 10. For example, Moderate (index 2) gives 4,250,000 +
                            // 17,000,000 / 10 = 5,950,000, and Juggernaut (index 6) gives
                            // 4,250,000 + 15,300,000 = 19,550,000, well within int range.
                            TeamAI3Cost = (4250000 + (4250000) * TeamMemberCSkill.Index * TeamMemberCSkill.Index / 10);
                        }
                        else
                        {
                            // Index 0 gives the bare base price, the same value the formula would
                            // yield.
                            TeamAI3Cost = (4250000);
                        }
                    }
                    else
                    {
                        TeamAI3Cost = 0;
                    }
                    TotalCost = (HackerCost + TeamAI1Cost + TeamAI2Cost + TeamAI3Cost + TeamAI4Cost);
                    // The text sums the five fields again instead of reading TotalCost; both hold
                    // the same value at this point.
                    CrewCut.Text = ("CrewCut : $" + (HackerCost + TeamAI1Cost + TeamAI2Cost + TeamAI3Cost + TeamAI4Cost).ToString("N"));

                }

                // Same pricing as mate 3, applied to slot 2 and stored in TeamAI2Cost.
                if (item == TeamMemberBSkill || item == TeamMemberB)
                {
                    if (TeamMemberB.Index == 1)
                    {
                        if (TeamMemberBSkill.Index != 0)
                        {
                            TeamAI2Cost = (4250000 + (4250000) * TeamMemberBSkill.Index * TeamMemberBSkill.Index / 10);
                        }
                        else
                        {
                            TeamAI2Cost = (4250000);
                        }
                    }
                    else
                    {
                        TeamAI2Cost = 0;
                    }
                    TotalCost = (HackerCost + TeamAI1Cost + TeamAI2Cost + TeamAI3Cost + TeamAI4Cost);
                    CrewCut.Text = ("CrewCut : $" + (HackerCost + TeamAI1Cost + TeamAI2Cost + TeamAI3Cost + TeamAI4Cost).ToString("N"));

                }
                // Same pricing applied to slot 1 and stored in TeamAI1Cost.
                if (item == TeamMemberASkill || item == TeamMemberA)
                {
                    if (TeamMemberA.Index == 1)
                    {
                        if (TeamMemberASkill.Index != 0)
                        {
                            TeamAI1Cost = (4250000 + (4250000) * TeamMemberASkill.Index * TeamMemberASkill.Index / 10);
                        }
                        else
                        {
                            TeamAI1Cost = (4250000);
                        }
                    }
                    else
                    {
                        TeamAI1Cost = 0;
                    }
                    TotalCost = (HackerCost + TeamAI1Cost + TeamAI2Cost + TeamAI3Cost + TeamAI4Cost);
                    CrewCut.Text = ("CrewCut : $" + (HackerCost + TeamAI1Cost + TeamAI2Cost + TeamAI3Cost + TeamAI4Cost).ToString("N"));

                }
                if (item == Hacker)
                {
                    if (Hacker.Index != 0)
                    {
                        // The hacker uses the same curve with a 3,500,000 base. For example,
                        // Semi-Pro (index 3) costs 3,500,000 + 31,500,000 / 10 = 6,650,000.
                        HackerCost = 3500000 + (3500000) * Hacker.Index * Hacker.Index / 10;
                    }
                    else
                    {
                        HackerCost = (3500000);
                    }
                    TotalCost = (HackerCost + TeamAI1Cost + TeamAI2Cost + TeamAI3Cost + TeamAI4Cost);
                    CrewCut.Text = ("CrewCut : $" + (HackerCost + TeamAI1Cost + TeamAI2Cost + TeamAI3Cost + TeamAI4Cost).ToString("N"));
                }


            };
            // Only the Start item acts. It reprices from the current list indexes, so the total is
            // current even if a list was never touched. Slots set to "No AI" are skipped, and
            // their cost stays at the value OnListChange last set, which is 0 once the toggle is
            // moved back.
            CrewSetup.OnItemSelect += delegate (UIMenu sender, UIMenuItem item, int index)
            {
                if (item == Start)
                {
                    if (TeamMemberC.Index == 1)
                    {
                        if (TeamMemberC.Index == 1)
                        {
                            if (TeamMemberCSkill.Index != 0)
                            {
                                TeamAI3Cost = (4250000 + (4250000) * TeamMemberCSkill.Index * TeamMemberCSkill.Index / 10);
                            }
                            else
                            {
                                TeamAI3Cost = (4250000);
                            }
                        }
                    }
                    if (TeamMemberB.Index == 1)
                    {
                        if (TeamMemberB.Index == 1)
                        {
                            if (TeamMemberBSkill.Index != 0)
                            {
                                TeamAI2Cost = (4250000 + (4250000) * TeamMemberBSkill.Index * TeamMemberBSkill.Index / 10);
                            }
                            else
                            {
                                TeamAI2Cost = (4250000);
                            }
                        }
                    }
                    if (TeamMemberA.Index == 1)
                    {
                        if (TeamMemberA.Index == 1)
                        {
                            if (TeamMemberASkill.Index != 0)
                            {
                                TeamAI1Cost = (4250000 + (4250000) * TeamMemberASkill.Index * TeamMemberASkill.Index / 10);
                            }
                            else
                            {
                                TeamAI1Cost = (4250000);
                            }
                        }
                    }
                    if (Hacker.Index != 0)
                    {
                        HackerCost = 3500000 + (3500000) * Hacker.Index * Hacker.Index / 10;
                    }
                    else
                    {
                        HackerCost = (3500000);
                    }


                    TotalCost = (HackerCost + TeamAI1Cost + TeamAI2Cost + TeamAI3Cost + TeamAI4Cost);
                    CrewCut.Text = ("CrewCut : $" + (HackerCost + TeamAI1Cost + TeamAI2Cost + TeamAI3Cost + TeamAI4Cost).ToString("N"));

                    // The gate reads the toggle, not the cost, so an AI mate at Poor gets skill 1
                    // while a "No AI" slot gets 0.
                    if (TeamMemberA.Index != 0)
                    {
                        RobberAskill = (TeamMemberASkill.Index + 1);
                    }
                    else
                    {
                        RobberAskill = (0);
                    }
                    if (TeamMemberB.Index != 0)
                    {
                        RobberBskill = (TeamMemberBSkill.Index + 1);
                    }
                    else
                    {
                        RobberBskill = (0);
                    }
                    if (TeamMemberC.Index != 0)
                    {
                        RobberCskill = (TeamMemberCSkill.Index + 1);
                    }
                    else
                    {
                        RobberCskill = (0);
                    }
                    // Unlike the mates there is no +1 offset, since the hacker list has no "No AI"
                    // entry, so Poor maps to 0.
                    if (Hacker.Index != 6)
                        Hackerskill = (Hacker.Index);
                    if (Hacker.Index == 6)
                        Hackerskill = (5);
                    // Called after costs and skills are stored, so those fields hold the final
                    // crew when StartRobbery runs.
                    StartRobbery();
                }

            };
        }
        /// <summary>
        /// Shows text in the help box for the current frame. The three calls must run in this
        /// order: the raw native opens a text command with the STRING format, the substring call
        /// supplies the text, and the display call shows it.
        /// </summary>
        private void DisplayHelpTextThisFrame(string text)
        {
            Function.Call((Hash)0x8509B634FBE7DA11, "STRING");
            Function.Call(Hash.ADD_TEXT_COMPONENT_SUBSTRING_PLAYER_NAME, text);
            Function.Call(Hash.DISPLAY_HELP_TEXT_FROM_STRING_LABEL, 0, 0, 1, -1);
        }
        /// <summary>
        /// Spawns an armoured police enemy at position and adds it to Guards so it is tracked with the
        /// other hostile peds.
        /// </summary>
        public void SpawnPoliceJug(Vector3 position)
        {
            // A freemode model is used so that the prop and component calls below can set its
            // outfit slot by slot.
            Ped Cop = World.CreatePed(PedHash.FreemodeMale01, position);
            // Slot 0 is the head prop slot.
            Function.Call(Hash.SET_PED_PROP_INDEX, Cop, 0, 123, 0, 17);

            // Each call sets one component slot, 0 through 12, to a drawable and a texture with
            // palette 1. Every slot is set, so none keeps the model's default look.
            Function.Call(Hash.SET_PED_COMPONENT_VARIATION, Cop, 0, 0, 0, 1);
            Function.Call(Hash.SET_PED_COMPONENT_VARIATION, Cop, 1, 57, 0, 1);
            Function.Call(Hash.SET_PED_COMPONENT_VARIATION, Cop, 2, 0, 0, 1);
            Function.Call(Hash.SET_PED_COMPONENT_VARIATION, Cop, 3, 46, 0, 1);
            Function.Call(Hash.SET_PED_COMPONENT_VARIATION, Cop, 4, 84, 9, 1);
            Function.Call(Hash.SET_PED_COMPONENT_VARIATION, Cop, 5, 0, 0, 1);
            Function.Call(Hash.SET_PED_COMPONENT_VARIATION, Cop, 6, 10, 0, 1);
            Function.Call(Hash.SET_PED_COMPONENT_VARIATION, Cop, 7, 0, 0, 1);
            Function.Call(Hash.SET_PED_COMPONENT_VARIATION, Cop, 8, 97, 9, 1);
            Function.Call(Hash.SET_PED_COMPONENT_VARIATION, Cop, 9, 0, 0, 1);
            Function.Call(Hash.SET_PED_COMPONENT_VARIATION, Cop, 10, 0, 0, 1);
            Function.Call(Hash.SET_PED_COMPONENT_VARIATION, Cop, 11, 186, 9, 1);
            Function.Call(Hash.SET_PED_COMPONENT_VARIATION, Cop, 12, 0, 0, 1);
            // Action mode and the ballistic movement and strafe clipsets give the heavy armoured
            // gait. The override changes the weapon-holding animation.
            Function.Call(Hash.SET_PED_USING_ACTION_MODE, Cop, true, (-1), 0);
            Function.Call(Hash.SET_PED_MOVEMENT_CLIPSET, Cop, "ANIM_GROUP_MOVE_BALLISTIC", 5f);
            Function.Call(Hash.SET_PED_STRAFE_CLIPSET, Cop, "MOVE_STRAFE_BALLISTIC");
            Function.Call(Hash.SET_WEAPON_ANIMATION_OVERRIDE, Cop, 1429513766);
            // The COP group is assigned through both the native and the wrapper property, so the
            // ped sides with the police.
            int relGroup = Function.Call<int>(Hash.GET_HASH_KEY, "COP");
            Function.Call(Hash.SET_PED_RELATIONSHIP_GROUP_HASH, Cop, relGroup);

            Cop.RelationshipGroup = relGroup;

            // Given 9,999 rounds and equipped at once.
            Cop.Weapons.Give(WeaponHash.CombatMGMk2, 9999, true, true);

            // Without critical hits a headshot gets no extra damage, and without writhing the ped
            // keeps fighting instead of going down wounded.
            Cop.CanSufferCriticalHits = false;
            Cop.CanWrithe = false;
            // AddBlip must come before CurrentBlip is changed, or there is no blip to set a sprite
            // or name on.
            Cop.AddBlip();
            Cop.Health = 400;
            Cop.Armor = 1000;
            Cop.CurrentBlip.Sprite = BlipSprite.Juggernaut;
            Cop.CurrentBlip.Name = "Police Juggernaut";

            // Stored in Guards so it is handled with the other hostile peds.
            Guards.Add(Cop);
        }
        /// <summary>
        /// Reads saved heist progress from the UNION_DEPOSITORY section. Each key's default is the
        /// field's current value, so a missing key leaves that field unchanged. If loading or a
        /// read throws, a red error notice is shown, and any key read before the failure keeps its
        /// new value.
        /// </summary>
        public void LoadIniFile(string iniName)
        {
            try
            {
                Config = ScriptSettings.Load(iniName);

                HeistStage = (Config.GetValue<int>("UNION_DEPOSITORY", "HeistStage", HeistStage));
                ENT_Used = (Config.GetValue<int>("UNION_DEPOSITORY", "ENT_Used", ENT_Used));
                VehicleChoosen = (Config.GetValue<string>("UNION_DEPOSITORY", "VehicleChoosen", VehicleChoosen));
            }
            catch (Exception)
            {
                GTA.UI.Notify("~r~Error~w~: Config.ini Failed To Load.");
            }
        }

        public void OnKeyDown(object sender, KeyEventArgs e)
        {

        }
    }
}
