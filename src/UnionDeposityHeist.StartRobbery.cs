/*
 * Resets and rebuilds the bank heist for a new attempt. It reloads the FINBANK interior, picks up
 * the vault prop and reads settings. It then zeroes the progress counters and deletes the old
 * guards, crew, vehicles and blips before spawning seven fresh guards, a getaway car read from its
 * own ini file, a routed bank blip and up to three crew members. Each crew member's skill value
 * chooses its model, weapon, health, armor and damage behaviour. The hacker skill sets Waittime,
 * and the loot spots are rebuilt as three parallel lists plus a marker-offset list, all of which
 * must keep the same order and length. Everything lives in fields of the partial class, so the
 * deletions have to run before the respawns for each field to end up holding the new entity.
 */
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
        /// Resets every piece of heist state and respawns the whole scene, so it must only run when
        /// a fresh attempt is wanted: it deletes and recreates guards, crew, vehicles and blips,
        /// and replaces the loot entries with a new set.
        /// </summary>
        public void StartRobbery()
        {

            // Sets one clothing component on the player's character before the scene is rebuilt;
            // the native takes the ped, component slot, drawable, texture and palette in that
            // order.
            Function.Call(Hash.SET_PED_COMPONENT_VARIATION, Game.Player.Character, 9, 6, 0, 1);
            // Removing FINBANK and requesting it straight after makes each reset ask for that map
            // data again instead of leaving the copy already loaded untouched.
            Function.Call(Hash.REMOVE_IPL, "FINBANK");
            Function.Call(Hash.REQUEST_IPL, "FINBANK");
            // Searches for props within a radius of 1 around the vault position. VaultD ends up as
            // the last non-null prop in the array, and when nothing is found it keeps whatever it
            // held before, so it is only replaced when a prop is actually there.
            Prop[] Nearby = World.GetNearbyProps(new GTA.Math.Vector3(-1.880968f, -687.0798f, 16f), 1);
            if (Nearby.Length > 0)
            {
                foreach (var item in Nearby)
                {
                    if (item != null)
                    {
                        VaultD = item;
                    }
                }
            }
            // Settings are loaded here, before the crew and hacker skill fields are read further
            // down, so anything LoadIniFile assigns is already in place for the rest of this
            // method.
            LoadIniFile("scripts//Payday.ini");
            // Vault and payout state goes back to its starting values so nothing from a previous
            // attempt carries over into the new one.
            TriggerVault = false;
            VaultUnlocked = false;
            CurrentPay = 0;
            MaxPay = 0;
            CreateProps = false;
            // Guards, Tellers and Civs are deleted and the lists emptied here, so each reset
            // starts the lists again with the new guards.
            foreach (var item in Guards)
            {
                if (item != null)
                {
                    item.Delete();
                }
            }
            Guards.Clear();
            foreach (var item in Tellers)
            {
                if (item != null)
                {
                    item.Delete();
                }
            }
            Tellers.Clear();

            foreach (var item in Civs)
            {
                if (item != null)
                {
                    item.Delete();
                }
            }
            Civs.Clear();
            // Seven guards of one model are spawned, each given an SMG with 9999 rounds; the two
            // bool arguments equip it at once and load it. Four stand at height 33 and three at
            // height 16, the level of the vault position searched above, all facing heading -60.
            Ped AGuard = World.CreatePed((PedHash)1669696074, new Vector3(2.732f, -659.698f, 33f), -60f);
            AGuard.Weapons.Give(WeaponHash.SMG, 9999, true, true);
            Guards.Add(AGuard);
            Ped BGuard = World.CreatePed((PedHash)1669696074, new Vector3(-10.1808f, -657.667f, 33f), -60f);
            BGuard.Weapons.Give(WeaponHash.SMG, 9999, true, true);
            Guards.Add(BGuard);
            Ped CGuard = World.CreatePed((PedHash)1669696074, new Vector3(11.6837f, -665.624f, 33f), -60f);
            CGuard.Weapons.Give(WeaponHash.SMG, 9999, true, true);
            Guards.Add(CGuard);
            Ped DGuard = World.CreatePed((PedHash)1669696074, new Vector3(8.20965f, -665.808f, 33f), -60f);
            DGuard.Weapons.Give(WeaponHash.SMG, 9999, true, true);
            Guards.Add(DGuard);
            Ped EGuard = World.CreatePed((PedHash)1669696074, new Vector3(0.0146f, -694.5891f, 16f), -60f);
            EGuard.Weapons.Give(WeaponHash.SMG, 9999, true, true);
            Guards.Add(EGuard);
            Ped FGuard = World.CreatePed((PedHash)1669696074, new Vector3(-4.277f, -700.8828f, 16f), -60f);
            FGuard.Weapons.Give(WeaponHash.SMG, 9999, true, true);
            Guards.Add(FGuard);
            Ped GGuard = World.CreatePed((PedHash)1669696074, new Vector3(-9.735f, -691.6599f, 16f), -60f);
            GGuard.Weapons.Give(WeaponHash.SMG, 9999, true, true);
            Guards.Add(GGuard);
            // DoorAblip is removed but the field keeps its reference; CreatedBlips is cleared at
            // the same point.
            if (DoorAblip != null)
            {
                DoorAblip.Remove();
            }
            CreatedBlips = false;
            // Only the three robber fields are set to null after deletion. Manager, Insurgent,
            // Kuruma and GetawayCar below are deleted but keep references to their deleted
            // entities until something assigns them again.
            if (RobberC != null)
            {
                RobberC.Delete();
                RobberC = null;
            }
            if (RobberB != null)
            {
                RobberB.Delete();
                RobberB = null;
            }
            LockedDoors = false;
            // The civilian panic flag and the targeting timer start from rest for the new attempt.
            CivsAreFreakingOut = false;
            TargetingTime = 0;
            if (RobberA != null)
            {
                RobberA.Delete();
                RobberA = null;
            }
            if (Manager != null)
            {
                Manager.Delete();
            }
            // TriggerUINotify is raised here and once more at the very end of the method.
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
            // The old bank blip goes before a new one is created further down, so only one bank
            // marker exists after a reset.
            if (Bank != null)
            {
                Bank.Remove();
            }
            LockedDoors = false;
            if (GetawayCar != null)
            {
                GetawayCar.Delete();
            }

            // Any exception in this block, from reading the car ini to naming the blip, lands in
            // the bare catch, which only shows a notice while the rest of the reset still runs.
            // When CreateVehicle returns null for a bad model name, GetawayCar becomes null and
            // AddBlip throws at the latest, which also ends up in the catch.
            try
            {
                SaveCar.LoadIniFile("scripts//Payday_GetawayCar.ini");
                VehicleChoosen = SaveCar.VehicleName;
                // VehicleChoosen is a model name string converted to a model; the car spawns at
                // FactoryPos with heading -90, and the new vehicle is then handed to SaveCar.Load.
                GetawayCar = World.CreateVehicle(VehicleChoosen, FactoryPos, -90f);
                SaveCar.Load(GetawayCar);
                GetawayCar.AddBlip();
                GetawayCar.CurrentBlip.Sprite = (BlipSprite)326;
                GetawayCar.CurrentBlip.Color = (BlipColor)66;
                GetawayCar.CurrentBlip.Name = "Getaway Car";

            }
            catch
            {
                UI.Notify("~r~ Error ~w~ : Could not spawn in vehicle, please check ini for incorrect name");
            }


            // HeistMission is set to 1 for the new attempt; the code that acts on the value is
            // elsewhere.
            HeistMission = 1;
            // ShowRoute draws a GPS route to this blip, so the player is guided to the bank as
            // soon as the reset finishes.
            Bank = World.CreateBlip(new Vector3(-13.7145f, -687.805f, 32f));
            Bank.Sprite = (BlipSprite)618;
            Bank.Name = "Union Depository #2";
            Bank.ShowRoute = true;
            placedJammer = true;
            // A skill of 0 means the crew slot stays empty; the Robber field was cleared above, so
            // the null checks below skip it.
            if (RobberAskill != 0)
            {
                // Skill 7 uses the freemode model with a fixed outfit and ballistic movement;
                // every other non-zero value, including values outside 1 to 7, gets the other
                // model. A value such as 8 creates the ped but matches none of the tier blocks
                // below, so it keeps default health and receives no weapon.
                if (RobberAskill != 7)
                    RobberA = World.CreatePed((PedHash)(-1067576423), new Vector3(712.6678f, -977.357f, 24f), 168f);

                if (RobberAskill == 7)
                {
                    RobberA = World.CreatePed(PedHash.FreemodeMale01, new Vector3(712.6678f, -977.357f, 24f), 168f);
                    // Requests the animation and clip sets that the movement and strafe clipset
                    // calls further down refer to by name.
                    Function.Call(Hash.REQUEST_ANIM_SET, "ANIM_GROUP_MOVE_BALLISTIC");
                    Function.Call(Hash.REQUEST_ANIM_SET, "MOVE_STRAFE_BALLISTIC");
                    Function.Call(Hash.REQUEST_CLIP_SET, "move_ballistic_2h");

                    // Thirteen calls fill component slots 0 to 12 with fixed drawable and texture
                    // values, giving the skill-7 ped the same outfit every time; RobberB and
                    // RobberC repeat exactly these values.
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

                    // Action mode, the ballistic movement clipset with a blend value of 5, the
                    // strafe clipset and a weapon animation override are applied only to the
                    // skill-7 ped.
                    Function.Call(Hash.SET_PED_USING_ACTION_MODE, RobberA, true, -1, 0);
                    Function.Call(Hash.SET_PED_MOVEMENT_CLIPSET, RobberA, "ANIM_GROUP_MOVE_BALLISTIC", 5f);
                    Function.Call(Hash.SET_PED_STRAFE_CLIPSET, RobberA, "MOVE_STRAFE_BALLISTIC");
                    Function.Call(Hash.SET_WEAPON_ANIMATION_OVERRIDE, RobberA, new InputArgument(1429513766));
                }

                // Tiers rise with skill: health and armor go 200/400, 400/400, 500/600, 600/600,
                // 600/800, 800/1200 and 1200/1400 for skills 1 to 7. Weapons step up from the
                // assault rifle to the Combat MG Mk2, which skills 6 and 7 share. From skill 4 the
                // ped no longer ragdolls, and from skill 6 it no longer suffers critical hits.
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
            // RobberB follows the same scheme as RobberA, spawned at x 711.889 beside RobberA's
            // 712.6678 so the crew members don't stand on one spot.
            if (RobberBskill != 0)
            {
                if (RobberBskill != 7)
                    RobberB = World.CreatePed((PedHash)(-1067576423), new Vector3(711.889f, -977.887f, 24f), 168f);

                if (RobberBskill == 7)
                {
                    RobberB = World.CreatePed(PedHash.FreemodeMale01, new Vector3(711.889f, -977.887f, 24f), 168f);
                    Function.Call(Hash.REQUEST_ANIM_SET, "ANIM_GROUP_MOVE_BALLISTIC");
                    Function.Call(Hash.REQUEST_ANIM_SET, "MOVE_STRAFE_BALLISTIC");
                    Function.Call(Hash.REQUEST_CLIP_SET, "move_ballistic_2h");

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

                    Function.Call(Hash.SET_PED_USING_ACTION_MODE, RobberB, true, -1, 0);
                    Function.Call(Hash.SET_PED_MOVEMENT_CLIPSET, RobberB, "ANIM_GROUP_MOVE_BALLISTIC", 5f);
                    Function.Call(Hash.SET_PED_STRAFE_CLIPSET, RobberB, "MOVE_STRAFE_BALLISTIC");
                    Function.Call(Hash.SET_WEAPON_ANIMATION_OVERRIDE, RobberB, new InputArgument(1429513766));
                }

                // RobberB's tier values match RobberA's; only the order of the ragdoll and
                // critical-hit assignments differs.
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

            // RobberC follows the same scheme at the third spawn point, x 709.845.
            if (RobberCskill != 0)
            {
                if (RobberCskill != 7)
                    RobberC = World.CreatePed((PedHash)(-1067576423), new Vector3(709.845f, -977.909f, 24f), 168f);

                if (RobberCskill == 7)
                {
                    RobberC = World.CreatePed(PedHash.FreemodeMale01, new Vector3(709.845f, -977.909f, 24f), 168f);
                    Function.Call(Hash.REQUEST_ANIM_SET, "ANIM_GROUP_MOVE_BALLISTIC");
                    Function.Call(Hash.REQUEST_ANIM_SET, "MOVE_STRAFE_BALLISTIC");
                    Function.Call(Hash.REQUEST_CLIP_SET, "move_ballistic_2h");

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

                    Function.Call(Hash.SET_PED_USING_ACTION_MODE, RobberC, true, -1, 0);
                    Function.Call(Hash.SET_PED_MOVEMENT_CLIPSET, RobberC, "ANIM_GROUP_MOVE_BALLISTIC", 5f);
                    Function.Call(Hash.SET_PED_STRAFE_CLIPSET, RobberC, "MOVE_STRAFE_BALLISTIC");
                    Function.Call(Hash.SET_WEAPON_ANIMATION_OVERRIDE, RobberC, new InputArgument(1429513766));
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
                // Unlike A and B, RobberC already stops suffering critical hits at skill 5; for
                // every other tier its values match theirs.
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
            // For each robber that exists, whichever model it got, the ped joins the player's
            // current group, gets combat ability 100 and a blue blip named Heist Partner, and has
            // CanWrithe turned off; empty slots are skipped.
            if (RobberA != null)
            {
                Function.Call(Hash.SET_PED_AS_GROUP_MEMBER, RobberA, GTA.Game.Player.Character.CurrentPedGroup);
                Function.Call(Hash.SET_PED_COMBAT_ABILITY, RobberA, 100);
                RobberA.AddBlip();
                RobberA.CurrentBlip.Sprite = (BlipSprite)270;
                RobberA.CurrentBlip.Color = BlipColor.Blue;
                RobberA.CurrentBlip.Name = "Heist Partner";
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
            // Hacker skill picks Waittime: 0 gives 300, 1 gives 250, 2 gives 200, 3 gives 170, 4
            // gives 150 and 5 gives 120. These are separate ifs despite the indentation, and any
            // other value leaves Waittime at whatever it already held.
            if (Hackerskill == 0)
            Waittime = 300;
            if (Hackerskill == 1)
                Waittime = 250;
            if (Hackerskill == 2)
                Waittime = 200;
                if (Hackerskill == 3)
                Waittime = 170;
                if (Hackerskill == 4)
                Waittime = 150;
                if (Hackerskill == 5)
                Waittime = 120;

            // A new Random is created on each call with a time-based seed. Next(min, max) excludes
            // max, so Next(12, 25) yields a value from 12 to 24.
            Random random = new Random();
            // AllTokens, TokenSize and TokenAmount are parallel lists in which entry i of each
            // describes the same loot spot, so every position added must be followed by exactly
            // one size and one amount, in the same order.
            AllTokens.Clear();
            TokenSize.Clear();
            TokenAmount.Clear();
            TokenMarker.Clear();
            // The first seven spots all have size 1 and each draws an amount from 12 to 24.
            AllTokens.Add(new Vector3(3.171f, -678.3488f, 15.1f));
            TokenSize.Add(1f);
            int RandomToken = random.Next(12, 25);
            TokenAmount.Add(RandomToken);
            AllTokens.Add(new Vector3(4.3905f, -675.5134f, 15.1f));
            TokenSize.Add(1f);
            RandomToken = random.Next(12, 25);
            TokenAmount.Add(RandomToken);
            AllTokens.Add(new Vector3(5.3756f, -675.846f, 15.1f));
            TokenSize.Add(1f);
            RandomToken = random.Next(12, 25);
            TokenAmount.Add(RandomToken);
            AllTokens.Add(new Vector3(8.0284f, -675.7438f, 15.1f));
            TokenSize.Add(1f);
            RandomToken = random.Next(12, 25);
            TokenAmount.Add(RandomToken);
            AllTokens.Add(new Vector3(9.1568f, -676.059f, 15.1f));
            TokenSize.Add(1f);
            RandomToken = random.Next(12, 25);
            TokenAmount.Add(RandomToken);
            AllTokens.Add(new Vector3(-4.8435f, -670.1691f, 15.1f));
            TokenSize.Add(1f);
            RandomToken = random.Next(12, 25);
            TokenAmount.Add(RandomToken);
            AllTokens.Add(new Vector3(-6.959f, -676.2357f, 15.1f));
            TokenSize.Add(1f);
            RandomToken = random.Next(12, 25);
            TokenAmount.Add(RandomToken);
            // Bigger sizes draw smaller amounts: size 2 gives 8 to 17, size 3 gives 4 to 11, size
            // 4 gives 2 to 7 and size 5 gives 1 to 3. With seven size-1, six size-2, four size-3,
            // one size-4 and one size-5 spot, the total across all nineteen spots lies between
            // 84+48+16+2+1 = 151 and 168+102+44+7+3 = 324.
            AllTokens.Add(new Vector3(-1.7234f, -680.343f, 15.1f));
            TokenSize.Add(2f);
            RandomToken = random.Next(8, 18);
            TokenAmount.Add(RandomToken);
            AllTokens.Add(new Vector3(-2.69767f, -684.813f, 15.1f));
            TokenSize.Add(3f);
            RandomToken = random.Next(4, 12);
            TokenAmount.Add(RandomToken);
            AllTokens.Add(new Vector3(-7.11095f, -680.968f, 15.1f));
            TokenSize.Add(4f);
            RandomToken = random.Next(2, 8);
            TokenAmount.Add(RandomToken);
            AllTokens.Add(new Vector3(-0.38799f, -677.623f, 15.1f));
            TokenSize.Add(2f);
            RandomToken = random.Next(8, 18);
            TokenAmount.Add(RandomToken);
            AllTokens.Add(new Vector3(-1.08891f, -675.105f, 15.1f));
            TokenSize.Add(3f);
            RandomToken = random.Next(4, 12);
            TokenAmount.Add(RandomToken);
            AllTokens.Add(new Vector3(-6.07657f, -668.1f, 15.1f));
            TokenSize.Add(3f);
            RandomToken = random.Next(4, 12);
            TokenAmount.Add(RandomToken);
            AllTokens.Add(new Vector3(10.9974f, -668.885f, 15.1f));
            TokenSize.Add(2f);
            RandomToken = random.Next(8, 18);
            TokenAmount.Add(RandomToken);
            // This is the only size-5 spot; Next(1, 4) gives it 1, 2 or 3.
            AllTokens.Add(new Vector3(9.45695f, -663.719f, 15.1f));
            TokenSize.Add(5f);
            RandomToken = random.Next(1, 4);
            TokenAmount.Add(RandomToken);
            AllTokens.Add(new Vector3(1.0097f, -659.884f, 15.1f));
            TokenSize.Add(2f);
            RandomToken = random.Next(8, 18);
            TokenAmount.Add(RandomToken);
            AllTokens.Add(new Vector3(0.270523f, -661.39f, 15.1f));
            TokenSize.Add(3f);
            RandomToken = random.Next(4, 12);
            TokenAmount.Add(RandomToken);
            AllTokens.Add(new Vector3(-0.703356f, -667.496f, 15.1f));
            TokenSize.Add(2f);
            RandomToken = random.Next(8, 18);
            TokenAmount.Add(RandomToken);
            AllTokens.Add(new Vector3(-10.936f, -668.572f, 15.1f));
            TokenSize.Add(2f);
            RandomToken = random.Next(8, 18);
            TokenAmount.Add(RandomToken);
            // One ground offset of 0.5 is pushed into TokenMarker per loot position, keeping
            // TokenMarker the same length as AllTokens. The lists are cleared above, so each
            // reset leaves nineteen entries in all four lists.
            foreach (Vector3 pos in AllTokens)
            {
                // pos is never read, so the loop depends only on how many entries AllTokens holds,
                // and every entry gets the same offset.
                float groundOffset = 0.5f;

                TokenMarker.Add(groundOffset);
                // Wait(1) hands control back to the game on each pass, so this method returns only
                // after nineteen such yields, with game time passing while this script's execution
                // is paused here.
                Wait(1);
            }
            // Set again after the waits above, so the flag is true when the method returns.
            TriggerUINotify = true;
        }
    }
}
