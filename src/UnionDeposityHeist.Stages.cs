/*
 * Builds the world for each stage of a multi-stage heist and deletes everything the stages spawned
 * when the script is disposed. SetupHeist checks HeistStage against the values 1 to 6 in turn.
 * Each matching block first removes objects that an earlier run of the same stage may have left,
 * then spawns props, vehicles, peds and blips and shows Lester's notifications. All this state
 * lives in fields of the partial class, and Dispose reaches the same fields. The Wait calls pause
 * the script between notifications, so a call to SetupHeist can take a few seconds to return.
 */
using GTA;
using GTA.Math;
using GTA.Native;
using NativeUI;
using NativeUI.PauseMenu;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;

namespace ThePayday
{
    partial class UnionDeposityHeist : Script
    {
        /// <summary>
        /// Runs only for a managed dispose (disposing true). It removes every entity, blip and camera the
        /// stages may have created, so mod objects are not left in the world after the script
        /// unloads.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                // Only a sound that is still playing is stopped, but its ID is released in both
                // cases.
                if (!Function.Call<bool>(Hash.HAS_SOUND_FINISHED, Alarm_Sound))
                {
                    Function.Call(Hash.STOP_SOUND, Alarm_Sound);
                }
                Function.Call(Hash.RELEASE_SOUND_ID, Alarm_Sound);

                if (Lester != null) Lester.Delete();
                // Resets the player character's component slot 9 to drawable 0, texture 0 and
                // palette 1.
                Function.Call(Hash.SET_PED_COMPONENT_VARIATION, Game.Player.Character, 9, 0, 0, 1);


                // Members of the lists are deleted one by one, and null entries are skipped. The
                // lists themselves are not emptied here.
                foreach (Prop prop in Spikes)
                {
                    if (prop != null) prop.Delete();
                }
                if (Van1 != null) Van1.Delete();
                if (Van2 != null) Van2.Delete();
                if (Van3 != null) Van3.Delete();

                foreach (Prop prop in GoldTrayProps)
                {
                    if (prop != null) prop.Delete();
                }

                if (C4_1Blip != null) C4_1Blip.Remove();
                if (C4_2Blip != null) C4_2Blip.Remove();

                if (PlayerVehicle != null) PlayerVehicle.Delete();

                if (Cam != null) Cam.Destroy();
                if (C4_1 != null) C4_1.Delete();
                if (C4_2 != null) C4_2.Delete();

                if (GetawayCar != null) GetawayCar.Delete();

                if (DeliveryPoint != null) DeliveryPoint.Remove();

                if (Crate_1 != null) Crate_1.Delete();
                if (Crate_2 != null) Crate_2.Delete();

                foreach (Vehicle veh in Veh)
                {
                    if (veh != null) veh.Delete();
                }

                if (ExBankPedVehicle != null) ExBankPedVehicle.Delete();

                foreach (Ped ped in Peds)
                {
                    if (ped != null) ped.Delete();
                }

                if (P != null) P.Delete();
                if (P2 != null) P2.Delete();

                if (PatrolCar1 != null) PatrolCar1.Delete();
                if (PatrolCar2 != null) PatrolCar2.Delete();
                if (PatrolCar != null) PatrolCar.Delete();

                if (DoorAblip != null) DoorAblip.Remove();
                if (DoorBblip != null) DoorBblip.Remove();
                if (DoorCblip != null) DoorCblip.Remove();
                if (DoorDblip != null) DoorDblip.Remove();


                foreach (Ped ped in Guards)
                {
                    if (ped != null) ped.Delete();
                }

                foreach (Ped ped in Tellers)
                {
                    if (ped != null) ped.Delete();
                }

                foreach (Ped ped in Civs)
                {
                    if (ped != null) ped.Delete();
                }


                if (RobberC != null)
                {
                    RobberC.Delete();
                }

                if (RobberB != null)
                {
                    RobberB.Delete();
                }


                // These two flags are set back to false and the counter to zero during cleanup,
                // along with the entity deletions.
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
        /// Only delegates to SetupHeist, so every call rebuilds whatever stage HeistStage holds at
        /// that moment.
        /// </summary>
        public void START()
        {
            SetupHeist();
        }

        /// <summary>
        /// The blocks are separate if statements, not else-if, and each reads HeistStage when it is
        /// reached. Running a stage a second time deletes that stage's earlier objects first, so
        /// repeated calls do not stack duplicates.
        /// </summary>
        public void SetupHeist()
        {
            if (HeistStage == 1)
            {
                if (P != null)
                {
                    P.Delete();
                }

                if (P2 != null)
                {
                    P2.Delete();
                }

                if (Lester != null)
                {
                    Lester.Delete();
                }

                // Lester is respawned and added to the player's current ped group, so he joins the
                // player's group, with combat ability set to 100.
                Lester = World.CreatePed(PedHash.LesterCrest, LesterSpawn);
                Ped lester = Lester;
                PedGroup group = Game.Player.Character.CurrentPedGroup;
                Function.Call(Hash.SET_PED_AS_GROUP_MEMBER, lester, group);
                Function.Call(Hash.SET_PED_COMBAT_ABILITY, lester, 100);

                // The gates are created as dynamic props that are not placed on the ground, then
                // frozen so they stay at exactly these positions and rotations.
                P = World.CreateProp("prop_sec_gate_01d", new Vector3(-73.0274f, -682f, 32.5f), new Vector3(0f, 0f, -110f), true, false);

                P2 = World.CreateProp("prop_sec_gate_01d", new Vector3(24.867f, -664.5428f, 30.5f), new Vector3(0f, 0f, 160f), true, false);

                P.FreezePosition = true;
                P2.FreezePosition = true;

                if (Bank != null)
                {
                    Bank.Remove();
                }
                // FirstStage returns to 0 and the AtPos flags below return to false, so the
                // progress of stage 1 starts from nothing on every call.
                FirstStage = 0;
                HeistMission = 1;

                BankMarker = Ent_FrontUp;

                // The old Bank blip was removed just above, so only one depository blip with a GPS
                // route exists.
                Bank = World.CreateBlip(Ent_FrontUp);
                Bank.Sprite = BlipSprite.RollingStock;
                Bank.Name = "Union Depostiory #2";
                Bank.ShowRoute = true;
                triggerPatrol = true;
                TriggerUINotify = true;
                AtPosA = false;
                AtPosB = false;
                AtPosC = false;
                UI.Notify("~y~ Lester ~w~ :  go take a lets go take a look at how, we could approach this Heist");
            }

            if (HeistStage == 2)
            {
                GotPlans = false;
                UI.Notify("~y~ Lester ~w~ :  I have been unable to find plans for the Vault, but a ex-employee is said to have them, but currenly they are wanted by the cops, go steal the plans from him");
                Script.Wait(1000);
                UI.Notify("~y~ Lester ~w~ :  Apparently the plans are located in the trunk of his car");

                // Enemies left over from earlier stages are deleted and the list emptied before
                // this stage fills Peds again.
                foreach (Ped ped in Peds)
                {
                    if (ped != null) ped.Delete();
                }
                Peds.Clear();


                if (ExBankPedVehicle != null) ExBankPedVehicle.Delete();

                // The vehicle spawns at a point offset about 1000 units from the player.
                // PlaceOnNextStreet then moves it onto a road.
                ExBankPedVehicle = World.CreateVehicle(new Model(-432008408), Game.Player.Character.Position.Around(1000f));
                ExBankPedVehicle.PlaceOnNextStreet();
                ExBankPedVehicle.AddBlip();
                ExBankPedVehicle.CurrentBlip.Sprite = BlipSprite.FriendlyShoot;
                ExBankPedVehicle.CurrentBlip.Color = BlipColor.Yellow;
                ExBankPedVehicle.CurrentBlip.Name = "Vault Plans Vehicle";



                // The three passengers are created and added to Peds before the setup loop, so
                // only they are made hostile, armed and given blips.
                ExBankPedVehicle.CreatePedOnSeat(VehicleSeat.Passenger, new Model(-1922568579));
                Peds.Add(ExBankPedVehicle.GetPedOnSeat(VehicleSeat.Passenger));

                ExBankPedVehicle.CreatePedOnSeat(VehicleSeat.LeftRear, new Model(-1922568579));
                Peds.Add(ExBankPedVehicle.GetPedOnSeat(VehicleSeat.LeftRear));

                ExBankPedVehicle.CreatePedOnSeat(VehicleSeat.RightRear, new Model(-1922568579));
                Peds.Add(ExBankPedVehicle.GetPedOnSeat(VehicleSeat.RightRear));


                foreach (Ped ped in Peds)
                {
                    if (ped != null)
                    {
                        // Each passenger goes into the relationship group whose hash is that of
                        // "HATES_PLAYER". Blocking non-temporary events makes them ignore ambient
                        // events.
                        int hate = Function.Call<int>(Hash.GET_HASH_KEY, "HATES_PLAYER");
                        Function.Call(Hash.SET_PED_RELATIONSHIP_GROUP_HASH, ped, hate);
                        Function.Call(Hash.SET_PED_COMBAT_ATTRIBUTES, ped, 0, 0);
                        Function.Call(Hash.SET_BLOCKING_OF_NON_TEMPORARY_EVENTS, ped, 1);

                        // Each weapon comes with 9999 rounds and is equipped at once.
                        ped.Weapons.Give(WeaponHash.BullpupShotgun, 9999, true, true);
                        ped.Weapons.Give(WeaponHash.MiniSMG, 9999, true, true);
                        ped.AddBlip();

                    }
                }


                // The driver is added after the loop, so he gets no weapons, group or blip.
                // Instead he is tasked to flee from the player.
                ExBankPedVehicle.CreatePedOnSeat(VehicleSeat.Driver, new Model(2120901815));
                Peds.Add(ExBankPedVehicle.GetPedOnSeat(VehicleSeat.Driver));

                ExBankPedVehicle.GetPedOnSeat(VehicleSeat.Driver).Task.FleeFrom(Game.Player.Character);

            }


            if (HeistStage == 3)
            {


                // Peds from stage 2 are deleted here. The Veh list is deleted and then cleared
                // before the Valkyries are added to it again.
                foreach (Ped ped in Peds)
                {
                    if (ped != null) ped.Delete();
                }

                if (Crate_1 != null) Crate_1.Delete();
                if (Crate_2 != null) Crate_2.Delete();

                foreach (Vehicle veh in Veh)
                {
                    if (veh != null) veh.Delete();
                }
                Veh.Clear();


                // The two crates sit 12.072 units apart on Y (-3257.675 against -3245.603). They
                // are dynamic props that are not placed on the ground, and they are frozen in
                // place.
                Crate_1 = World.CreateProp("p_secret_weapon_02", new Vector3(461.5811f, -3257.675f, 5.1f), true, false);

                Crate_1.FreezePosition = true;

                Crate_1.AddBlip();
                Crate_1.CurrentBlip.Sprite = BlipSprite.Dust;
                Crate_1.CurrentBlip.Color = BlipColor.Yellow;
                Crate_1.CurrentBlip.Name = "C4 Crate";


                Crate_2 = World.CreateProp("p_secret_weapon_02", new Vector3(461.5811f, -3245.603f, 5.1f), true, false);


                Crate_2.FreezePosition = true;

                Crate_2.AddBlip();
                Crate_2.CurrentBlip.Sprite = BlipSprite.Dust;
                Crate_2.CurrentBlip.Color = BlipColor.Yellow;
                Crate_2.CurrentBlip.Name = "C4 Crate";




                // Route display is turned on for both crate blips, after both blips have been
                // built.
                Crate_1.CurrentBlip.ShowRoute = true;
                Crate_2.CurrentBlip.ShowRoute = true;


                // Both C4 pickup flags start as false, so this stage begins with neither crate
                // collected.
                GotC4_1 = false;
                GotC4_2 = false;
                TriggerUINotify = false;



                Vehicle vehic;


                // Three Valkyries are placed with headings -88, 87 and 92 and added to Veh.
                // Because of that, a rerun of stage 3 or Dispose deletes them.
                vehic = World.CreateVehicle(VehicleHash.Valkyrie, new Vector3(470.587f, -3299.076f, 5.1f), -88f);
                vehic.PlaceOnGround();
                Veh.Add(vehic);

                vehic = World.CreateVehicle(VehicleHash.Valkyrie, new Vector3(508.5804f, -3358.695f, 5.1f), 87f);
                vehic.PlaceOnGround();
                Veh.Add(vehic);

                vehic = World.CreateVehicle(VehicleHash.Valkyrie, new Vector3(506.5158f, -3301.819f, 5.1f), 92f);
                vehic.PlaceOnGround();
                Veh.Add(vehic);


                UI.Notify("~y~ Lester ~w~ : Unfortunatly i have run into a sort of barrier, the Vault, it uses Electro magnetic technology, meaning that a Hacker, or Thirmite will not work on the Vault, at least not alone");
                // Each Wait(1000) holds the script for one second, which spaces the three messages
                // apart.
                Script.Wait(1000);
                UI.Notify("~y~ Lester ~w~ :  Apparently the generators for the vault are located underground somewhere, our best bet is to use C4 to blow them up, to allow a Hacker to get through the Vaults Security");
                Script.Wait(1000);
                UI.Notify("~y~ Lester ~w~ :  I have located some C4, down at the LS docks, in the hands of Merryweather, steal it and escape the cops");
            }

            if (HeistStage == 4)
            {

                // The camera, the C4 props, the player vehicle and both generator blips from an
                // earlier run are cleared, and all three detonation flags go back to false.
                if (Cam != null) Cam.Destroy();
                if (C4_1 != null) C4_1.Delete();
                if (C4_2 != null) C4_2.Delete();

                if (PlayerVehicle != null) PlayerVehicle.Delete();

                if (C4_1Blip != null) C4_1Blip.Remove();
                if (C4_2Blip != null) C4_2Blip.Remove();
                Detonated = false;
                C4_1Detonated = false;
                C4_2Detonated = false;


                // The blips mark the Gen1 and Gen2 positions without a route, unlike the crate and
                // depository blips.
                C4_1Blip = World.CreateBlip(Gen1);
                C4_1Blip.Sprite = BlipSprite.Dust;
                C4_1Blip.Color = BlipColor.Yellow;
                C4_1Blip.Name = "Generator, C4 Position 1";



                C4_2Blip = World.CreateBlip(Gen2);
                C4_2Blip.Sprite = BlipSprite.Dust;
                C4_2Blip.Color = BlipColor.Yellow;
                C4_2Blip.Name = "Generator, C4 Position 2";


                UI.Notify("~y~ Lester ~w~ : Ok, you need to find the generators underground, place C4 charges where specified, then trigger the explosion, which should destroy the generators, and disable the magnetic lock");

                Wait(1000);

                UI.Notify("~y~ Lester ~w~ : From what i can remember, we drove past them in the original Jewel Store Job, they should be marked with ~y~ HVY ~w~");

            }


            if (HeistStage == 5)
            {
                // The ini file is read again on every call to stage 5, before DeliveryLoc is used
                // to build the delivery blip.
                LoadIniFile("scripts//Payday.ini");
                if (DeliveryPoint != null) DeliveryPoint.Remove();


                // Any earlier delivery blip was removed just above, so a single blip with a GPS
                // route marks DeliveryLoc.
                DeliveryPoint = World.CreateBlip(DeliveryLoc);
                DeliveryPoint.Sprite = (BlipSprite)290;
                DeliveryPoint.Color = BlipColor.Yellow;
                DeliveryPoint.Name = "Union Depository Heist Getaway Car Delivery Point";
                DeliveryPoint.ShowRoute = true;

                UI.Notify("~y~ Lester ~w~ : Ok we are all set for the Job, but we need a getaway car, you will need to provide a car");

                Wait(2000);
                UI.Notify("~y~ Lester ~w~ : You can use any car, even a bike, but it all depends on how many gun men you will be taking");

                Wait(2000);

                UI.Notify("~y~ Lester ~w~ : Deliver the vehicle to the Marked location on your map");

                // Set only after the three notifications and two 2000 ms waits, so it becomes true
                // about four seconds after the stage starts.
                LookingForVehicle = true;
            }
            if (HeistStage == 6)
            {
                // Stage 6 has no world setup of its own. Each call shows the menu.
                mainMenu.Visible = true;
            }
        }
    }
}
