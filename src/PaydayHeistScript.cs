/*
 * Runs a heist menu and a vault-drilling minigame as a game script that the host ticks every
 * frame. The constructor wires OnTick and OnKeyDown, builds the NativeUI menu tree through Setup
 * and SetupHeists, and reads best times from an INI file with LoadIniFile; OnTick reads that file
 * again each time the menu is toggled. While a Drill prop exists and IsDrilling is set, OnTick
 * turns pivot and handbrake input into changes of the shared Zone, Temp, Speed and Pos fields. It
 * drives sounds, particles and animations from those fields and draws them through DrillScreen.
 * Dispose stops the sounds and the effect and deletes the drill prop when the script is torn down.
 */
using System;
using System.Windows.Forms;
using System.Drawing;
using GTA;
using GTA.Math;
using GTA.Native;
using NativeUI;

namespace ThePayday
{
    /// <summary>
    /// Holds all menu, door and drill state as instance fields, so every tick handler, menu
    /// callback and Dispose works on the same single set of values.
    /// </summary>
    public class PaydayHeistScript : Script
    {
        /// <summary>
        /// Replaced on every call to LoadIniFile; it stays null if the first load throws before the
        /// assignment.
        /// </summary>
        ScriptSettings Config;

        #region NativeUI Menus
        /// <summary>
        /// Must be processed every tick by OnTick, or none of the menus in the pool draw or react
        /// to input.
        /// </summary>
        MenuPool modMenuPool;
        /// <summary>
        /// Visibility is toggled by the context control near MenuMarker; Heists and its own submenu
        /// hang below it.
        /// </summary>
        UIMenu mainMenu;
        UIMenu Heists;
        #endregion

        #region MenuPos
        /// <summary>
        /// World point that both the menu prompt (within 3 units) and the yellow cylinder marker
        /// (within 50 units) are measured against.
        /// </summary>
        public Vector3 MenuMarker = new Vector3(708f, -960f, 29f);
        #endregion

        #region Fleeca Var

        #region Positions
        public Vector3 DoorApos = new Vector3(233.12f, 215.95f, 105f);
        public Vector3 DoorBPos = new Vector3(259.755f, 204.6733f, 105f);
        public Vector3 DoorCPos = new Vector3(257.027f, 220.4003f, 106f);
        public Vector3 DoorDPos = new Vector3(261.93f, 221.79f, 106f);
        public Vector3 FleecaJammerPos = new Vector3(311.815f, -283.3f, 52f);
        #endregion

        public bool DoorCLocked = false;
        public bool DoorDLocked = false;

        public Prop DoorCProp;
        public Prop DoorDProp;

        #endregion

        #region BEST_TIMES
        /// <summary>
        /// Filled from the BEST_TIMES section by LoadIniFile; each field starts at 0 and keeps its
        /// previous value when its key is absent.
        /// </summary>
        public int FleecaBestTime;
        public int PacificStandardBestTime;
        public int PaletoBestTime;
        public int VangelicoBestTime;
        public int UnionDepositoryBestTime;
        #endregion

        #region Doors
        public Prop DoorProp;
        public Prop SecondDoorProp;
        #endregion

        #region PacificStandard
        public Prop VaultD;
        #endregion

        #region UnionDepository
        /// <summary>
        /// When the first two of these are non-null, OnTick draws a yellow cylinder at each one's
        /// position every tick.
        /// </summary>
        private Prop ElvDoor1;
        private Prop ElvDoor2;
        private Prop ElvDoor3;
        private Prop ElvDoor4;
        private Ped ElvOpen1;
        private Ped ElvOpen2;
        #endregion

        #region DrillChecks

        /// <summary>
        /// Gate for the whole drill section of OnTick: nothing there runs while this is null;
        /// Dispose deletes it.
        /// </summary>
        public Prop Drill;
        private Vector3 Vault = Vector3.Zero;

        /// <summary>
        /// Second gate for the drill logic, checked together with Drill; Dispose also uses it to
        /// decide whether to reset the drill display.
        /// </summary>
        public bool IsDrilling = false;

        /// <summary>
        /// Handle of the looped debris effect, overwritten each time a new effect is started and
        /// removed on jams, on releasing the handbrake and in Dispose.
        /// </summary>
        public int DrillFX = 0;
        /// <summary>
        /// Sound id for the running drill loop; OnTick only starts it again once HAS_SOUND_FINISHED
        /// reports it done, so the loop is not restarted every tick.
        /// </summary>
        public int Sound = 0;

        /// <summary>
        /// Pivot value that must stay strictly between 349 (551 - 202) and 752 (551 + 201); leaving
        /// that window jams the drill and snaps it back to 551.
        /// </summary>
        public float Zone = 0f;
        /// <summary>
        /// Sound id for the jam effect, stopped whenever the drill idles or restarts and in
        /// Dispose.
        /// </summary>
        public int FailSound = 0;
        /// <summary>
        /// Speed, Temp and Pos are pushed to the drill scaleform by DrillScreen; Pos is also
        /// compared against the four pin thresholds in OnTick.
        /// </summary>
        public float Speed = 0f;
        public float Temp = 0f;
        public float Pos = 0f;

        /// <summary>
        /// Handle of the drill scaleform movie that DrillScreen and DrillScreenStart draw
        /// fullscreen and send values to.
        /// </summary>
        public int scale = 0;

        /// <summary>
        /// Latches for the pin-break sounds at Pos 0.326, 0.476, 0.625 and 0.776; once one is set,
        /// no code in this class clears it, so each pin sound plays at most once.
        /// </summary>
        public bool triggerLockA = false;
        public bool triggerLockB = false;
        public bool triggerLockC = false;
        public bool triggerLockD = false;

        /// <summary>
        /// Shared sound id for every pin-break; it is stopped whenever it is still playing before a
        /// new threshold can trigger it again.
        /// </summary>
        public int PinSound = 0;

        #endregion

        /// <summary>
        /// The constructor subscribes the handlers and sets Interval to 1 so OnTick runs as often
        /// as the host allows. The menus are built before the INI is read, and then a one-time prop
        /// pass runs.
        /// </summary>
        public PaydayHeistScript()
        {
            Tick += OnTick;
            KeyDown += OnKeyDown;
            Interval = 1;
            Setup();
            LoadIniFile(@"scripts//Payday.ini");

            // Every prop within 1 unit of this point gets a fixed yaw of 45 degrees. The debug
            // sphere is drawn only from here, once, and not from OnTick.
            Prop[] nearbyProps = World.GetNearbyProps(new Vector3(-104.6049f, 6473.4443f, 31.73f), 1f);
            if (nearbyProps.Length > 0)
            {
                foreach (Prop p in nearbyProps)
                {
                    if (p != null)
                    {
                        p.Rotation = new Vector3(0f, 0f, 45f);
                        World.DrawMarker(MarkerType.DebugSphere, p.Position, Vector3.Zero, Vector3.Zero, new Vector3(0.5f, 0.5f, 0.5f), Color.Blue);
                    }
                }
            }
        }

        /// <summary>
        /// Each GetValue call passes the field's current value as its default, so keys missing from
        /// the file leave the values unchanged. On the first load that means 0.
        /// </summary>
        public void LoadIniFile(string iniName)
        {
            // If loading throws, the fields assigned before the failure keep their new values, the
            // rest keep their old ones, and only a notification is shown.
            try
            {
                Config = ScriptSettings.Load(iniName);
                FleecaBestTime = Config.GetValue<int>("BEST_TIMES", "FLEECA", FleecaBestTime);
                PaletoBestTime = Config.GetValue<int>("BEST_TIMES", "PALETO", PaletoBestTime);
                PacificStandardBestTime = Config.GetValue<int>("BEST_TIMES", "PACIFICSTANDARD", PacificStandardBestTime);
                VangelicoBestTime = Config.GetValue<int>("BEST_TIMES", "VANGELICO", VangelicoBestTime);
                UnionDepositoryBestTime = Config.GetValue<int>("BEST_TIMES", "UNIONDEPOSITORY", UnionDepositoryBestTime);
            }
            catch (Exception)
            {
                UI.Notify("~r~Error~w~: Config.ini Failed To Load.");
            }
        }

        /// <summary>
        /// The menu pool has to exist and contain mainMenu before SetupHeists runs, because
        /// SetupHeists adds its submenu to Heists through modMenuPool.
        /// </summary>
        public void Setup()
        {
            #region MenuSetup
            modMenuPool = new MenuPool();
            mainMenu = new UIMenu("The Payday Heists", "Select an Option");
            modMenuPool.Add(mainMenu);
            // Creates a submenu entry labelled "Heists" on the main menu and returns the submenu
            // that SetupHeists fills.
            Heists = modMenuPool.AddSubMenu(mainMenu, "Heists");
            SetupHeists();
            #endregion
        }

        #region Setup NativeUI Sub-Menus

        /// <summary>
        /// Adds a second submenu, also labelled "Heists", beneath the Heists submenu, puts five
        /// heist entries in it and attaches one selection handler that serves them all.
        /// </summary>
        private void SetupHeists()
        {
            #region Heist Items

            #region Sub_Menus
            UIMenu Heistsub = modMenuPool.AddSubMenu(Heists, "Heists");
            #endregion

            #region UIMenuItems

            UIMenuItem Fleeca2 = new UIMenuItem("The Fleeca Heist #2");
            Heistsub.AddItem(Fleeca2);
            // The "N" format adds group separators and two decimals in the current culture, so
            // 8750000 shows as "8,750,000.00" under en-US.
            Fleeca2.Description = "The Fleeca Heist, Expected Payout : " + 8750000.ToString("N") + " to " + 18000000.ToString("N") + " Recreated from GTAO";
            #endregion

            #region PaletoJob

            UIMenuItem PaletoJob = new UIMenuItem("The Paleto Job #2");
            Heistsub.AddItem(PaletoJob);
            PaletoJob.Description = "The Paleto Job, Expected Payout : " + 6000000.ToString("N") + " to " + 24000000.ToString("N") + " Recreated from Story";

            UIMenuItem PacificStandard2 = new UIMenuItem("The Pacific Standard #2");
            Heistsub.AddItem(PacificStandard2);
            PacificStandard2.Description = "The Pacific Standard, Expected Payout : " + 12000000.ToString("N") + " to " + 34000000.ToString("N") + " Recreated from GTAO";

            UIMenuItem JewelStoreJob = new UIMenuItem("The Jewel Store Job #2 ");
            Heistsub.AddItem(JewelStoreJob);
            JewelStoreJob.Description = "The Jewel Store Job, Expected Payout : " + 8750000.ToString("N") + " to " + 15000000.ToString("N") + " Recreated from Story";

            UIMenuItem Union_Depository = new UIMenuItem("The Union Depository #2");
            Heistsub.AddItem(Union_Depository);
            Union_Depository.Description = "Union Depository Heist, Expected Payout : " + 75000000.ToString("N") + " to " + 225000000.ToString("N") + " Recreated from Story";

            #endregion

            #region actions

            // The handler compares the selected item by reference with each entry. Every branch
            // saves the player's position, closes all menus, moves the player to a fixed point
            // (1100, 1200, 1600, 1800 or 2000 on every axis), yields for one tick and then puts
            // the player back at the saved position.
            Heistsub.OnItemSelect += (sender, item, index) =>
            {
                if(item == Union_Depository)
                {
                    var position = Game.Player.Character.Position;
                    modMenuPool.CloseAllMenus();
                    Game.Player.Character.Position = new Vector3(1100f, 1100f, 1100f);
                    // Wait suspends this script's execution inside the menu callback, so the rest
                    // of OnTick for that frame resumes only after the player has spent a tick at
                    // the far point.
                    Wait(1);
                    Game.Player.Character.Position = position;
                }

                if (item == JewelStoreJob)
                {
                    var position = Game.Player.Character.Position;
                    modMenuPool.CloseAllMenus();
                    Game.Player.Character.Position = new Vector3(1200f, 1200f, 1200f);
                    Wait(1);
                    Game.Player.Character.Position = position;
                }

                if (item == PaletoJob)
                {
                    var position = Game.Player.Character.Position;
                    modMenuPool.CloseAllMenus();
                    Game.Player.Character.Position = new Vector3(1600f, 1600f, 1600f);
                    Wait(1);
                    Game.Player.Character.Position = position;
                }

                if (item == PacificStandard2)
                {
                    var position = Game.Player.Character.Position;
                    modMenuPool.CloseAllMenus();
                    Game.Player.Character.Position = new Vector3(1800f, 1800f, 1800f);
                    Wait(1);
                    Game.Player.Character.Position = position;
                }

                if (item == Fleeca2)
                {
                    var position = Game.Player.Character.Position;
                    modMenuPool.CloseAllMenus();
                    Game.Player.Character.Position = new Vector3(2000f, 2000f, 2000f);
                    Wait(1);
                    Game.Player.Character.Position = position;
                }
            };

            #endregion
            #endregion
        }

        #endregion

        /// <summary>
        /// Pushes the text as a plain string component and shows it as help text for this frame; it
        /// differs from DisplayHelpTextThisFrame only in passing 0 instead of 1 as the third
        /// argument of the display call.
        /// </summary>
        void DisplayHelpTextThisFrameNoSound(string text)
        {
            Function.Call(Hash._SET_TEXT_COMPONENT_FORMAT, "STRING");
            Function.Call((Hash)7789129354908300458, text);
            Function.Call(Hash._DISPLAY_HELP_TEXT_FROM_STRING_LABEL, 0, 0, 0, -1);
        }

        /// <summary>
        /// Has to be called on every tick for the help text to stay up, which is why OnTick calls
        /// it each frame while the player stands within 3 units of MenuMarker.
        /// </summary>
        void DisplayHelpTextThisFrame(string text)
        {
            Function.Call(Hash._SET_TEXT_COMPONENT_FORMAT, "STRING");
            Function.Call((Hash)7789129354908300458, text);
            Function.Call(Hash._DISPLAY_HELP_TEXT_FROM_STRING_LABEL, 0, 0, 1, -1);
        }


        #region DrillGame



        /// <summary>
        /// Builds a fresh instructional-buttons scaleform on each call, draws the drill scaleform
        /// fullscreen, sends it the current Temp, Pos and Speed, and fills button slots 0 to 2 with
        /// the "Pivot Up", "Pivot Down" and "Use Drill" labels. The button scaleform is rendered
        /// once and then unloaded and disposed, so nothing carries over between frames and the
        /// method must be called every tick the display should show.
        /// </summary>
        public void DrillScreen(float z)
        {

            Scaleform buttons = new Scaleform(0);
            buttons.Load("instructional_buttons");
            buttons.CallFunction("CLEAR_ALL");
            buttons.CallFunction("TOGGLE_MOUSE_BUTTONS", 0);
            buttons.CallFunction("CREATE_CONTAINER");
            // The drill movie is drawn before its values are set, so the values pushed below show
            // up in the drawing of the following call.
            Function.Call(Hash.DRAW_SCALEFORM_MOVIE_FULLSCREEN, scale, 255, 255, 255, 255);
            Function.Call(Hash._CALL_SCALEFORM_MOVIE_FUNCTION_FLOAT_PARAMS, scale, "SET_TEMPERATURE", Temp, -1082130432, -1082130432, -1082130432, -1082130432);
            Function.Call(Hash._CALL_SCALEFORM_MOVIE_FUNCTION_FLOAT_PARAMS, scale, "SET_DRILL_POSITION", Pos, -1082130432, -1082130432, -1082130432, -1082130432);
            Function.Call(Hash._CALL_SCALEFORM_MOVIE_FUNCTION_FLOAT_PARAMS, scale, "SET_SPEED", Speed, -1082130432, -1082130432, -1082130432, -1082130432);
            buttons.CallFunction("SET_DATA_SLOT", 0, Function.Call<string>((Hash)331533201183454215, 2, 32, 0), "Pivot Up");
            buttons.CallFunction("SET_DATA_SLOT", 1, Function.Call<string>((Hash)331533201183454215, 2, 33, 0), "Pivot Down");
            buttons.CallFunction("SET_DATA_SLOT", 2, Function.Call<string>((Hash)331533201183454215, 2, 76, 0), "Use Drill");
            buttons.CallFunction("DRAW_INSTRUCTIONAL_BUTTONS", -1);
            buttons.Render2D();
            buttons.Unload();
            buttons.Dispose();
        }

        /// <summary>
        /// Zeroes Speed, Temp and Pos before pushing them, so the gauge starts empty. Like
        /// DrillScreen, it frees its button scaleform afterwards.
        /// </summary>
        public void DrillScreenStart()
        {

            // Follows the same steps as DrillScreen; only the three resets below come before the
            // values are pushed.
            Scaleform buttons = new Scaleform(0);
            buttons.Load("instructional_buttons");
            buttons.CallFunction("CLEAR_ALL");
            buttons.CallFunction("TOGGLE_MOUSE_BUTTONS", 0);
            buttons.CallFunction("CREATE_CONTAINER");
            Function.Call(Hash.DRAW_SCALEFORM_MOVIE_FULLSCREEN, scale, 255, 255, 255, 255);
            Speed = 0f;
            Temp = 0f;
            Pos = 0f;
            Function.Call(Hash._CALL_SCALEFORM_MOVIE_FUNCTION_FLOAT_PARAMS, scale, "SET_TEMPERATURE", Temp, -1082130432, -1082130432, -1082130432, -1082130432);
            Function.Call(Hash._CALL_SCALEFORM_MOVIE_FUNCTION_FLOAT_PARAMS, scale, "SET_DRILL_POSITION", Pos, -1082130432, -1082130432, -1082130432, -1082130432);
            Function.Call(Hash._CALL_SCALEFORM_MOVIE_FUNCTION_FLOAT_PARAMS, scale, "SET_SPEED", Speed, -1082130432, -1082130432, -1082130432, -1082130432);
            buttons.CallFunction("SET_DATA_SLOT", 0, Function.Call<string>((Hash)331533201183454215, 2, 32, 0), "Pivot Up");
            buttons.CallFunction("SET_DATA_SLOT", 1, Function.Call<string>((Hash)331533201183454215, 2, 33, 0), "Pivot Down");
            buttons.CallFunction("SET_DATA_SLOT", 2, Function.Call<string>((Hash)331533201183454215, 2, 76, 0), "Use Drill");
            buttons.CallFunction("DRAW_INSTRUCTIONAL_BUTTONS", -1);
            buttons.Render2D();
            buttons.Unload();
            buttons.Dispose();
        }

        #endregion

        #region OnTick

        /// <summary>
        /// Runs every tick: it draws the elevator markers, processes the menus, handles the menu
        /// toggle, runs the drill minigame and then draws the prompt and marker near MenuMarker.
        /// </summary>
        private void OnTick(object sender, EventArgs e)
        {

            if (ElvDoor1 != null) World.DrawMarker(MarkerType.VerticalCylinder, ElvDoor1.Position, Vector3.Zero, Vector3.Zero, new Vector3(1f, 1f, 1f), Color.Yellow);
            if (ElvDoor2 != null) World.DrawMarker(MarkerType.VerticalCylinder, ElvDoor2.Position, Vector3.Zero, Vector3.Zero, new Vector3(1f, 1f, 1f), Color.Yellow);

            #region NativeUI
            if (modMenuPool != null)
            {
                modMenuPool.ProcessMenus();
            }
            #endregion

            #region Main Menu Setup
            // IsControlJustPressed is true only on the first frame of a press, so holding the key
            // toggles the menu once instead of every tick.
            if (World.GetDistance(Game.Player.Character.Position, MenuMarker) < 3f)
            {
                if (Game.IsControlJustPressed(2, GTA.Control.Context))
                {
                    // The INI is read again before every toggle, so edits to the best times appear
                    // without restarting the script.
                    LoadIniFile(@"scripts//Payday.ini");
                    mainMenu.Visible = !mainMenu.Visible;
                }
            }
            #endregion

            #region Drill Scripts
            if (Drill != null)
            {
                if (IsDrilling)
                {
                    // Window check, example: Zone 600 lies inside (349, 752) and only shows the
                    // debug readout; Zone 752 or 349 fails the strict comparison and counts as a
                    // jam.
                    if (Zone > (551f - 202f) && Zone < (551f + 201f))
                    {
                        DisplayHelpTextThisFrameNoSound("Temp " + Temp + ", Speed " + Speed + ", Pos " + Pos);
                    }
                    else
                    {
                        // Snapping back to 551 here means the handbrake checks further down in the
                        // same tick see an in-window Zone.
                        Zone = 551f;
                        Function.Call(Hash.STOP_SOUND, Sound);
                        Function.Call(Hash.REMOVE_PARTICLE_FX, DrillFX, 0);
                        Function.Call(Hash.PLAY_SOUND_FROM_ENTITY, FailSound, "Drill_Jam", Game.Player.Character, "DLC_HEIST_FLEECA_SOUNDSET", true, 20);
                        Game.Player.Character.Task.PlayAnimation("anim@heists@fleeca_bank@drilling", "drill_straight_fail", 1f, -1, true, -1);
                    }

                    // Cooling only runs while neither pivot control is held. Each tick takes 0.1
                    // from Speed and Temp while they are at or above 0, so they settle around
                    // -0.1: from 0.05 they go to -0.05 and stop, from 0 they go to -0.1 and stop.
                    if (!Game.IsControlPressed(2, GTA.Control.MoveDownOnly) && !Game.IsControlPressed(2, GTA.Control.MoveUpOnly))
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

                    if (Game.IsControlPressed(2, GTA.Control.VehicleHandbrake))
                    {

                        // Pivoting moves Zone by 1 or 2, because Random.Next's upper bound is
                        // exclusive, and adds 0.125 to Temp. If both pivot controls are held, both
                        // branches run in the same tick: Zone may change by -1 to +1 and Temp
                        // rises by 0.25.
                        if (Game.IsControlPressed(2, GTA.Control.MoveDownOnly))
                        {
                            // A new Random is made on every pivot tick; instances built within a
                            // short interval can share a seed and give the same step.
                            Random rnd = new Random();
                            Zone = Zone + rnd.Next(1, 3);
                            Temp = Temp + 0.125f;
                            // Temp is raised before this check. Starting from 0, the 12th pivot
                            // tick reaches exactly 1.5, so the first 11 ticks add 0.01 to Pos each
                            // and later ticks add only 0.001 until Temp drops again.
                            if (Temp < 1.5f)
                            {
                                Speed = Speed + 0.00005f;
                                Pos = Pos + 0.010f;
                            }
                            else if (Temp >= 1.5f)
                            {
                                Speed = Speed + 0.000005f;
                                Pos = Pos + 0.001f;
                            }

                            if (!Function.Call<bool>(Hash.HAS_SOUND_FINISHED, PinSound))
                            {
                                Function.Call(Hash.STOP_SOUND, PinSound);
                            }

                            // The thresholds are checked in ascending order, so a large jump in
                            // Pos can trip several pins in one tick; they all use PinSound, and
                            // only the last one started keeps the id.
                            if (Pos >= (0.326f))
                            {
                                if (!triggerLockA)
                                {
                                    Function.Call(Hash.PLAY_SOUND_FRONTEND, PinSound, "Drill_Pin_Break", "DLC_HEIST_FLEECA_SOUNDSET", true);
                                    triggerLockA = true;
                                }

                            }

                            if (Pos >= (0.476f))
                            {
                                if (!triggerLockB)
                                {
                                    Function.Call(Hash.PLAY_SOUND_FRONTEND, PinSound, "Drill_Pin_Break", "DLC_HEIST_FLEECA_SOUNDSET", true);
                                    triggerLockB = true;
                                }

                            }

                            if (Pos >= (0.625f))
                            {
                                if (!triggerLockC)
                                {
                                    Function.Call(Hash.PLAY_SOUND_FRONTEND, PinSound, "Drill_Pin_Break", "DLC_HEIST_FLEECA_SOUNDSET", true);
                                    triggerLockC = true;
                                }

                            }

                            if (Pos >= (0.776f))
                            {
                                if (!triggerLockD)
                                {
                                    Function.Call(Hash.PLAY_SOUND_FRONTEND, PinSound, "Drill_Pin_Break", "DLC_HEIST_FLEECA_SOUNDSET", true);
                                    triggerLockD = true;
                                }

                            }
                            DrillScreen(Zone);
                        }

                        // Mirrors the pivot-down branch but takes the random step off Zone, so
                        // repeated pivoting up drives Zone towards the lower edge at 349.
                        if (Game.IsControlPressed(2, GTA.Control.MoveUpOnly))
                        {
                            Random rnd = new Random();
                            Zone = Zone - rnd.Next(1, 3);
                            Temp = Temp + 0.125f;
                            if (Temp < 1.5f)
                            {
                                Speed = Speed + 0.00005f;
                                Pos = Pos + 0.010f;
                            }
                            else if (Temp >= 1.5f)
                            {
                                Speed = Speed + 0.000005f;
                                Pos = Pos + 0.001f;
                            }

                            if (!Function.Call<bool>(Hash.HAS_SOUND_FINISHED, PinSound))
                            {
                                Function.Call(Hash.STOP_SOUND, PinSound);
                            }
                            if (Pos >= (0.326f))
                            {
                                if (!triggerLockA)
                                {
                                    Function.Call(Hash.PLAY_SOUND_FRONTEND, PinSound, "Drill_Pin_Break", "DLC_HEIST_FLEECA_SOUNDSET", true);
                                    triggerLockA = true;
                                }
                            }

                            if (Pos >= (0.476f))
                            {
                                if (!triggerLockB)
                                {
                                    Function.Call(Hash.PLAY_SOUND_FRONTEND, PinSound, "Drill_Pin_Break", "DLC_HEIST_FLEECA_SOUNDSET", true);
                                    triggerLockB = true;
                                }

                            }

                            if (Pos >= (0.625f))
                            {
                                if (!triggerLockC)
                                {
                                    Function.Call(Hash.PLAY_SOUND_FRONTEND, PinSound, "Drill_Pin_Break", "DLC_HEIST_FLEECA_SOUNDSET", true);
                                    triggerLockC = true;
                                }

                            }

                            if (Pos >= (0.776f))
                            {
                                if (!triggerLockD)
                                {
                                    Function.Call(Hash.PLAY_SOUND_FRONTEND, PinSound, "Drill_Pin_Break", "DLC_HEIST_FLEECA_SOUNDSET", true);
                                    triggerLockD = true;
                                }
                               
                            }
                            DrillScreen(Zone);
                        }
                    }
                }

                // Second pass over the same input that picks the animation, looping sound and
                // particle state; it sees the Zone value already adjusted by the first pass in
                // this tick.
                if (IsDrilling)
                {
                    // When the handbrake is released, the drill sound, jam sound and effect are
                    // cleared and the idle loop starts. The IS_ENTITY_PLAYING_ANIM check keeps the
                    // animation from being restarted every tick.
                    if (!Game.IsControlPressed(2, GTA.Control.VehicleHandbrake) && !Function.Call<bool>(Hash.IS_ENTITY_PLAYING_ANIM, Game.Player.Character, "anim@heists@fleeca_bank@drilling", "drill_straight_idle", 3))
                    {
                        Function.Call(Hash.STOP_SOUND, FailSound);
                        Function.Call(Hash.STOP_SOUND, Sound);
                        Function.Call(Hash.REMOVE_PARTICLE_FX, DrillFX, 0);
                        Game.Player.Character.Task.PlayAnimation("anim@heists@fleeca_bank@drilling", "drill_straight_idle", 6f, -1, true, -1);
                    }

                    // While the end animation of a drilling stroke is playing, this whole block is
                    // skipped, so the sound, effect and animation are not started again until that
                    // animation is no longer reported as playing.
                    if (Game.IsControlPressed(2, GTA.Control.VehicleHandbrake) && !Function.Call<bool>(Hash.IS_ENTITY_PLAYING_ANIM, Game.Player.Character, "anim@heists@fleeca_bank@drilling", "drill_right_end", 3))
                    {
                        // An in-window Zone resets to idle so that a pivot branch below can start
                        // a new stroke; outside the window the drill jams, without resetting Zone
                        // here.
                        if (Zone > (551f - 202f) && Zone < (551f + 201f))
                        {                           
                            Function.Call(Hash.STOP_SOUND, FailSound);
                            Function.Call(Hash.STOP_SOUND, Sound);
                            Game.Player.Character.Task.PlayAnimation("anim@heists@fleeca_bank@drilling", "drill_straight_idle", 6f, -1, true, -1);
                        }
                        else
                        {
                            Function.Call(Hash.STOP_SOUND, Sound);
                            Function.Call(Hash.REMOVE_PARTICLE_FX, DrillFX, 0);
                            Function.Call(Hash.PLAY_SOUND_FROM_ENTITY, FailSound, "Drill_Jam", Game.Player.Character, "DLC_HEIST_FLEECA_SOUNDSET", true, 20);
                            Game.Player.Character.Task.PlayAnimation("anim@heists@fleeca_bank@drilling", "drill_straight_fail", 1f, -1, true, -1);
                        }

                        // Starts one drilling stroke: it draws the display, restarts the drill
                        // loop only if it has finished, spawns the debris effect on the Drill prop
                        // and plays the end animation that blocks this block on the next ticks.
                        if (Game.IsControlPressed(2, GTA.Control.MoveUpOnly) && !Function.Call<bool>(Hash.IS_ENTITY_PLAYING_ANIM, Game.Player.Character, "anim@heists@fleeca_bank@drilling", "drill_right_end", 3))
                        {
                            if (Zone > (551f - 202f) && Zone < (551f + 201f))
                            {
                                DrillScreen(Zone);
                                if (Function.Call<bool>(Hash.HAS_SOUND_FINISHED, Sound))
                                {
                                    Function.Call(Hash.PLAY_SOUND_FROM_ENTITY, Sound, "Drill", Drill, "DLC_HEIST_FLEECA_SOUNDSET", true, 0);
                                }

                                // Selects the particle asset for the next particle call only, so
                                // it must come directly before the call that starts the effect.
                                Function.Call(Hash._SET_PTFX_ASSET_NEXT_CALL, "fm_mission_controler");
                                // The returned handle is stored in DrillFX so that jams, the
                                // release of the handbrake and Dispose can remove the effect.
                                DrillFX = Function.Call<int>((Hash)8025670286167043613, "scr_drill_debris", Drill, 0f, -0.55f, 0.010f, 90f, 90f, 90f, 0.8f, false, false, false);
                                // Sets the looped effect's "power" evolution to 0.7 on the handle
                                // just stored.
                                Function.Call(Hash.SET_PARTICLE_FX_LOOPED_EVOLUTION, DrillFX, "power", 0.7f, 0);
                                Game.Player.Character.Task.PlayAnimation("anim@heists@fleeca_bank@drilling", "drill_right_end", 3f, -1, true, -1);
                            }
                            else
                            {
                                // Jam path: Zone snaps back to 551, the loop and effect stop, and
                                // the jam sound and fail animation play from the player character.
                                Zone = 551f;
                                Function.Call(Hash.STOP_SOUND, Sound);
                                Function.Call(Hash.REMOVE_PARTICLE_FX, DrillFX, 0);
                                Function.Call(Hash.PLAY_SOUND_FROM_ENTITY, FailSound, "Drill_Jam", Game.Player.Character, "DLC_HEIST_FLEECA_SOUNDSET", true, 20);
                                Game.Player.Character.Task.PlayAnimation("anim@heists@fleeca_bank@drilling", "drill_straight_fail", 1f, -1, true, -1);
                            }

                        }

                        if (Game.IsControlPressed(2, GTA.Control.MoveDownOnly) && !Function.Call<bool>(Hash.IS_ENTITY_PLAYING_ANIM, Game.Player.Character, "anim@heists@fleeca_bank@drilling", "drill_right_end", 3))
                        {
                            // Same as the pivot-up stroke start; the single & evaluates both
                            // comparisons, which gives the same result as && for these bool
                            // values.
                            if (Zone > (551f - 202f) & Zone < (551f + 201f))
                            {
                                DrillScreen(Zone);
                                if (Function.Call<bool>(Hash.HAS_SOUND_FINISHED, Sound))
                                {
                                    Function.Call(Hash.PLAY_SOUND_FROM_ENTITY, Sound, "Drill", Drill, "DLC_HEIST_FLEECA_SOUNDSET", true, 0);
                                }

                                Function.Call(Hash._SET_PTFX_ASSET_NEXT_CALL, "fm_mission_controler");
                                DrillFX = Function.Call<int>((Hash)8025670286167043613, "scr_drill_debris", Drill, 0f, -0.55f, 0.010f, 90f, 90f, 90f, 0.8f, false, false, false);
                                Function.Call(Hash.SET_PARTICLE_FX_LOOPED_EVOLUTION, DrillFX, "power", 0.7f, 0);
                                Game.Player.Character.Task.PlayAnimation("anim@heists@fleeca_bank@drilling", "drill_right_end", 3f, -1, true, -1);
                            }
                            else
                            {
                                Zone = 551f;
                                Function.Call(Hash.STOP_SOUND, Sound);
                                Function.Call(Hash.REMOVE_PARTICLE_FX, DrillFX, 0);
                                Function.Call(Hash.PLAY_SOUND_FROM_ENTITY, FailSound, "Drill_Jam", Game.Player.Character, "DLC_HEIST_FLEECA_SOUNDSET", true, 20);
                                Game.Player.Character.Task.PlayAnimation("anim@heists@fleeca_bank@drilling", "drill_straight_fail", 1f, -1, true, -1);
                            }
                        }
                    }
                }
            }
            #endregion



            // The prompt uses the same 3-unit radius as the toggle check above, so it is shown
            // exactly where pressing the context control opens the menu.
            if (World.GetDistance(Game.Player.Character.Position, MenuMarker) < 3f)
            {
                DisplayHelpTextThisFrame("Press ~INPUT_CONTEXT~ to open the Heists Menu");
            }

            // The marker is drawn every tick within 50 units, because a world marker only lasts
            // for the frame in which it is drawn.
            if (World.GetDistance(Game.Player.Character.Position, MenuMarker) < 50f)
            {
                World.DrawMarker(MarkerType.VerticalCylinder, MenuMarker, Vector3.Zero, Vector3.Zero, new Vector3(1f, 1f, 1f), Color.Yellow);
            }
        }
        #endregion

        #region OnKeyDown
        /// <summary>
        /// Runs on every E key press wherever the player is. It looks up the two named gate models
        /// within 5 units of fixed points and freezes each prop found in place.
        /// </summary>
        public void OnKeyDown(object sender, KeyEventArgs e)
        {
            if (e.KeyCode == Keys.E)
            {
                Prop[] NearbyProps = World.GetNearbyProps(new Vector3(252.761f, 220.5047f, 101.0f), 5.0f, "hei_v_ilev_bk_gate_pris");
                Prop[] NearbyProps1 = World.GetNearbyProps(new Vector3(261.2328f, 215.063f, 101.0f), 5.0f, "hei_v_ilev_bk_gate2_pris");

                // Each match gets its own notification, so two props of the same model near a
                // point produce two "Door A" messages.
                if (NearbyProps.Length > 0)
                {
                    foreach (Prop p in NearbyProps)
                    {
                        if (p != null)
                        {
                            UI.Notify("Door A");
                            p.FreezePosition = true;
                        }
                    }
                }

                if (NearbyProps1.Length > 0)
                {
                    foreach (Prop p in NearbyProps1)
                    {
                        if (p != null)
                        {
                            UI.Notify("Door B");
                            p.FreezePosition = true;
                        }
                    }
                }
            }
        }
        #endregion
        #region OnAbort
        /// <summary>
        /// Cleanup runs only when disposing is true. If drilling was active, the drill values are
        /// zeroed and drawn once, then both sounds stop, the effect is removed if it still exists,
        /// and the drill prop is deleted.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                if (IsDrilling)
                {
                    DrillScreenStart();
                }

                Function.Call(Hash.STOP_SOUND, FailSound);
                Function.Call(Hash.STOP_SOUND, Sound);

                // The existence check avoids removing an effect that has already been removed, or
                // one that was never created while DrillFX is still 0.
                if (Function.Call<bool>(Hash.DOES_PARTICLE_FX_LOOPED_EXIST, DrillFX))
                {
                    Function.Call(Hash.REMOVE_PARTICLE_FX, DrillFX, 0);
                }
                if (Drill != null)
                {
                    Drill.Delete();
                }
            }
        }
        #endregion
    }
}
