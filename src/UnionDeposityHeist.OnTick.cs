/*
 * Advances a multi-stage bank heist one step per call, using only shared fields for its state. The
 * stages are: crew members that follow the player, police cars that chase once wanted, the vault
 * break-in, looting, the escape, and the earlier set-up missions (scouting entrances, taking
 * plans, fetching C4, blowing generators, delivering a getaway car). Each stage is gated by a flag
 * or counter such as FirstStage, placedJammer, TriggerVault, VaultOpen, escapingcops or
 * HeadingtoFactory, and clears its own gate and sets the next when its goal is met, so the order
 * of play lives in that state. Counters such as PoliceTimer, SwatTimer, timer and HeistTime
 * measure time in calls, not seconds, and many branches call Wait, which holds the whole script,
 * so one call can last several seconds. Spawned entities are kept in the shared lists Veh, Peds
 * and Guards so later stages and the pass or death paths can delete them, and finished missions
 * write HeistStage to Config and save it.
 */
using System;
using System.Collections.Generic;
using System.Drawing;


using GTA;
using GTA.Math;
using GTA.Native;
using NativeUI;



using System.Windows.Forms;


namespace ThePayday
{
    partial class UnionDeposityHeist : Script
    {

        /// <summary>
        /// The blocks below are separate ifs checked top to bottom on every call, so several stages
        /// can act in one call, and a change made early, such as a flag set or BankMarker moved, is
        /// already seen by the blocks further down.
        /// </summary>
        void OnTick(object sender, EventArgs e)
        {

           // The NativeUI pool is processed first on every call; while modMenuPool is null this
           // step is skipped and the rest of the method still runs.
           if (modMenuPool != null) { modMenuPool.ProcessMenus();  }


            // Lester is kept with the player: farther than 50 m he is told to walk to a point
            // about 1 m from the player, and within 50 m he is put in the player's current group
            // with combat ability 100. Both orders are issued again on every call, and at exactly
            // 50 m neither branch runs.
            if (Lester != null)
            {


                if (World.GetDistance(Game.Player.Character.Position, Lester.Position) > 50f)
                {


                    // Around(1) gives a point about 1 m from the player in a random direction, so
                    // the target is near the player rather than on the player's own spot.
                    Lester.Task.GoTo(Game.Player.Character.Position.Around(1));

                }
                if (World.GetDistance(Game.Player.Character.Position, Lester.Position) < 50f)
                {

                    Ped p = Lester;
                    PedGroup group = Game.Player.Character.CurrentPedGroup;
                    Function.Call(Hash.SET_PED_AS_GROUP_MEMBER, p, group);
                    Function.Call(Hash.SET_PED_COMBAT_ABILITY, p, 100);

                }

            }



            // RobberA, RobberB and RobberC follow the same 50 m rule as Lester, but use RunTo
            // instead of GoTo when far away; a null field is skipped.
            if (RobberA != null)
            {


                if (World.GetDistance(Game.Player.Character.Position, RobberA.Position) > 50f)
                {


                    RobberA.Task.RunTo(Game.Player.Character.Position.Around(1));

                }
                if (World.GetDistance(Game.Player.Character.Position, RobberA.Position) < 50f)
                {
                    Ped p = RobberA;
                    PedGroup group = Game.Player.Character.CurrentPedGroup;
                    Function.Call(Hash.SET_PED_AS_GROUP_MEMBER, p, group);
                    Function.Call(Hash.SET_PED_COMBAT_ABILITY, p, 100);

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
                    Ped p = RobberB;
                    PedGroup group = Game.Player.Character.CurrentPedGroup;
                    Function.Call(Hash.SET_PED_AS_GROUP_MEMBER, p, group);
                    Function.Call(Hash.SET_PED_COMBAT_ABILITY, p, 100);

                }

            }


            if (RobberC != null)
            {


                if (World.GetDistance(Game.Player.Character.Position, RobberC.Position) > 50f)
                {


                    RobberC.Task.RunTo(Game.Player.Character.Position.Around(1));

                }
                if (World.GetDistance(Game.Player.Character.Position, RobberC.Position) < 50f)
                {
                    Ped p = RobberC;
                    PedGroup group = Game.Player.Character.CurrentPedGroup;
                    Function.Call(Hash.SET_PED_AS_GROUP_MEMBER, p, group);
                    Function.Call(Hash.SET_PED_COMBAT_ABILITY, p, 100);

                }

            }






            // PoliceTimer counts calls. While it is at most 1000 it rises by one and the chase
            // check below runs. When the increment takes it from 999 to 1000, the next if sets it
            // back to 0 in the same call, so, starting below 1000, the chase check runs on every
            // call and the cruise order runs once per 1000 calls.
            if (PoliceTimer <= 1000)
            {
                PoliceTimer++;
                // Veh holds every vehicle spawned by the heist, riot vans included, so the model
                // test narrows the chase to Police4 cars that have a driver.
                foreach (Vehicle v in Veh)
                {
                    if (v != null)
                    {
                        if (v.GetPedOnSeat(VehicleSeat.Driver) != null)
                        {
                            if (v.Model == VehicleHash.Police4)
                            {





                                // A Police4 car within 70 m of a player at wanted level 2 or more
                                // starts a local chase: its siren goes on, its driver fights the
                                // player, and every vehicle in Veh within 200 m of that car joins
                                // in. For example, car A is 60 m from the player and car B is 150
                                // m from A, so B joins even if B is 210 m from the player.
                                if (World.GetDistance(Game.Player.Character.Position, v.Position) < 70f)
                                {
                                    if (Game.Player.WantedLevel >= 2)
                                    {
                                        v.SirenActive = true;
                                        v.GetPedOnSeat(VehicleSeat.Driver).Task.FightAgainst(Game.Player.Character);
                                        foreach (Vehicle s in Veh)
                                        {
                                            if (s != null)
                                            {
                                                if (World.GetDistance(s.Position, v.Position) < 200f)
                                                {
                                                    s.SirenActive = true;
                                                    // Like the outer loop, only a car with a driver
                                                    // is told to fight.
                                                    if (s.GetPedOnSeat(VehicleSeat.Driver) != null)
                                                        s.GetPedOnSeat(VehicleSeat.Driver).Task.FightAgainst(Game.Player.Character);
                                                }


                                            }
                                        }
                                    }
                                }




                            }
                        }
                    }



                }
            }


            // This block runs once per 1000-call cycle. Each Police4 driver more than 200 m from
            // the player is sent to a point about 3000 m from its own car at speed 30 with driving
            // style 80, so far cars keep moving, while nearer cars are left to the chase check.
            if (PoliceTimer == 1000)
            {
                PoliceTimer = 0;
                foreach (Vehicle v in Veh)
                {
                    if (v != null)
                    {
                        if (v.GetPedOnSeat(VehicleSeat.Driver) != null)
                        {
                            if (v.Model == VehicleHash.Police4)
                            {





                                if (World.GetDistance(Game.Player.Character.Position, v.Position) > 200f)
                                {
                                    // The target is taken around the car's own position, not the
                                    // player's, so the cruise moves the car away from where it is
                                    // without steering it toward the player.
                                    v.GetPedOnSeat(VehicleSeat.Driver).Task.DriveTo(v, v.Position.Around(3000f), 30f, 80);
                                }




                            }
                        }
                    }



                }
            }




            // Standing within 2 m of the point (1100, 1100, 1100) reloads the ini file, calls
            // START and shows the start notice; nothing latches this, so all three repeat on every
            // call while the player stays there.
            if (World.GetDistance(Game.Player.Character.Position, new Vector3(1100, 1100, 1100)) < 2f)
            {

                LoadIniFile("scripts//Payday.ini");

                START();
                GTA.UI.Notify("~b~Starting/Continueing Heist : Union Depository Heist ~w~");

            }



            // Everything down to the death check runs only while the player is alive; the death
            // check after this block handles a death during the heist.
            if (Game.Player.IsAlive)
            {

                if (InHeist)
                {
                    // HeistTime counts calls spent in the heist; the pass or fail screen receives
                    // it, and it is reset to 0 right after.
                    HeistTime++;

                }

                //Checks for loose interior peds
                Ped[] nearbyPeds = World.GetNearbyPeds(Game.Player.Character.Position, 500f);
                // A ped within 500 m of the player is deleted only if it is dead, is within 2 m of
                // the Bank blip's position, and is neither a robber nor the player; the Bank null
                // check sits inside the loop, so with no blip nothing is removed.
                if (nearbyPeds.Length != 0)
                {
                    foreach (Ped p in nearbyPeds)
                    {
                        if (p != RobberA)
                            if (p != RobberB)
                                if (p != RobberC)
                                    if (p != Game.Player.Character)
                                        if (Bank != null)
                                            if (World.GetDistance(p.Position, Bank.Position) <= 2f)
                                                if (p.IsAlive == false)
                                                {
                                                    p.Delete();
                                                }


                    }
                }

                if (InHeist)
                {




                    // Within 2 m of this point during the heist, holding Context moves the crew:
                    // each robber in turn is deleted, created again at a spawn point according to
                    // its skill tier, and moved to a fixed spot at height 33. IsControlPressed
                    // stays true while the key is held, and each robber costs a 2.5 s Wait that
                    // holds the script, so a full crew takes at least 7.5 s, and holding the key
                    // after that starts the move again.
                    if (World.GetDistance(Game.Player.Character.Position, new Vector3(-0.130161f, -706.2665f, 15f)) <= 2f)
                    {
                        if (Game.IsControlPressed(2, GTA.Control.Context))
                        {
                            if (RobberA != null)
                            {
                                // Health and armour are read before Delete because the ped is gone
                                // afterwards; these saved values are put on the new ped further
                                // down.
                                int health = RobberA.Health;
                                int armor = RobberA.Armor;
                                if (RobberA != null)
                                {
                                    RobberA.Delete();
                                }

                                // The 2.5 s Wait holds this whole script. The notice text 1, 2 or
                                // 3 after it marks which robber's step has been reached.
                                Wait(2500);
                                UI.Notify("1");
                                // A skill of 0 creates no new ped. Tiers 1 to 6 share one ped
                                // model and tier 7 uses another, with a fixed outfit and ballistic
                                // movement set up.
                                if (RobberAskill != 0)
                                {
                                    if (RobberAskill != 7)
                                        RobberA = World.CreatePed((PedHash)0xC05E1399, new Vector3(712.6678f, -977.357f, 24f), 168f);

                                    if (RobberAskill == 7)
                                    {
                                        // Tier 7 gets its own model, then requests the two
                                        // ballistic animation sets and the clip set that are
                                        // applied to the ped a few calls later.
                                        RobberA = World.CreatePed((GTA.Native.PedHash)1885233650, new Vector3(712.6678f, -977.357f, 24f), 168f);
                                        GTA.Native.Function.Call(GTA.Native.Hash.REQUEST_ANIM_SET, "ANIM_GROUP_MOVE_BALLISTIC");
                                        GTA.Native.Function.Call(GTA.Native.Hash.REQUEST_ANIM_SET, "MOVE_STRAFE_BALLISTIC");
                                        GTA.Native.Function.Call(GTA.Native.Hash.REQUEST_CLIP_SET, "move_ballistic_2h");
                                        Ped ped = RobberA;
                                        // Component slots 0 to 12 each get a fixed drawable and
                                        // texture with palette 1, which gives every tier-7 robber
                                        // the same outfit.
                                        GTA.Native.Function.Call(GTA.Native.Hash.SET_PED_COMPONENT_VARIATION, ped, 0, 0, 0, 1);
                                        GTA.Native.Function.Call(GTA.Native.Hash.SET_PED_COMPONENT_VARIATION, ped, 1, 91, 10, 1);
                                        GTA.Native.Function.Call(GTA.Native.Hash.SET_PED_COMPONENT_VARIATION, ped, 2, 0, 0, 1);
                                        GTA.Native.Function.Call(GTA.Native.Hash.SET_PED_COMPONENT_VARIATION, ped, 3, 46, 0, 1);
                                        GTA.Native.Function.Call(GTA.Native.Hash.SET_PED_COMPONENT_VARIATION, ped, 4, 84, 10, 1);
                                        GTA.Native.Function.Call(GTA.Native.Hash.SET_PED_COMPONENT_VARIATION, ped, 5, 0, 0, 1);
                                        GTA.Native.Function.Call(GTA.Native.Hash.SET_PED_COMPONENT_VARIATION, ped, 6, 10, 0, 1);
                                        GTA.Native.Function.Call(GTA.Native.Hash.SET_PED_COMPONENT_VARIATION, ped, 7, 0, 0, 1);
                                        GTA.Native.Function.Call(GTA.Native.Hash.SET_PED_COMPONENT_VARIATION, ped, 8, 97, 10, 1);
                                        GTA.Native.Function.Call(GTA.Native.Hash.SET_PED_COMPONENT_VARIATION, ped, 9, 0, 0, 1);
                                        GTA.Native.Function.Call(GTA.Native.Hash.SET_PED_COMPONENT_VARIATION, ped, 10, 0, 0, 1);
                                        GTA.Native.Function.Call(GTA.Native.Hash.SET_PED_COMPONENT_VARIATION, ped, 11, 186, 10, 1);
                                        GTA.Native.Function.Call(GTA.Native.Hash.SET_PED_COMPONENT_VARIATION, ped, 12, 0, 0, 1);
                                        // Action mode, the ballistic movement clip set at blend
                                        // 5.0, the strafe clip set and a fixed weapon animation
                                        // override change how the tier-7 ped moves and holds its
                                        // weapon; the set names match the ones requested above.
                                        GTA.Native.Function.Call(GTA.Native.Hash.SET_PED_USING_ACTION_MODE, ped, true, -1, 0);
                                        GTA.Native.Function.Call(GTA.Native.Hash.SET_PED_MOVEMENT_CLIPSET, ped, "ANIM_GROUP_MOVE_BALLISTIC", 5.0f);
                                        GTA.Native.Function.Call(GTA.Native.Hash.SET_PED_STRAFE_CLIPSET, ped, "MOVE_STRAFE_BALLISTIC");
                                        GTA.Native.Function.Call(GTA.Native.Hash.SET_WEAPON_ANIMATION_OVERRIDE, ped, 1429513766);
                                    }
                                    // The tiers raise health, armour and weapon in steps: 1 is
                                    // 200/400 with an assault rifle, 2 is 400/400, 3 is 500/600, 4
                                    // is 600/600 and turns off ragdoll, 5 is 600/800 with a combat
                                    // MG, 6 is 800/1200 and also turns off critical hits, 7 is
                                    // 1200/1400. For a tier from 1 to 7 exactly one of these
                                    // blocks matches.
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

                                // The new ped is moved from its spawn point to this fixed spot at
                                // height 33, so the spawn coordinates above only set where it is
                                // created.
                                RobberA.Position = new Vector3(11.5872f, -663.586f, 33.0f);

                                // The ped's health and armour return to what they were before the
                                // transfer, whatever the tier.
                                RobberA.Health = health;
                                RobberA.Armor = armor;

                                // The moved robber rejoins the player's group with combat ability
                                // 100, gets a blue blip with sprite 270 named Heist Partner, and
                                // has writhing turned off.
                                if (RobberA != null)
                                {
                                    Ped p = RobberA;
                                    PedGroup group = Game.Player.Character.CurrentPedGroup;
                                    Function.Call(Hash.SET_PED_AS_GROUP_MEMBER, p, group);
                                    Function.Call(Hash.SET_PED_COMBAT_ABILITY, p, 100);
                                    p.AddBlip();
                                    p.CurrentBlip.Sprite = (BlipSprite)270;
                                    p.CurrentBlip.Color = BlipColor.Blue;
                                    p.CurrentBlip.Name = "Heist Partner";
                                    RobberA.CanWrithe = false;


                                }







                            }
                            // RobberB goes through the same save, delete, wait, recreate, move and
                            // restore steps as RobberA, with its own skill field, spawn point and
                            // target spot.
                            if (RobberB != null)
                            {
                                int health = RobberB.Health;
                                int armor = RobberB.Armor;
                                if (RobberB != null)
                                {
                                    RobberB.Delete();
                                }
                                Wait(2500);
                                UI.Notify("2");
                                if (RobberBskill != 0)
                                {
                                    if (RobberBskill != 7)
                                        RobberB = World.CreatePed((PedHash)0xC05E1399, new Vector3(711.889f, -977.887f, 24.0f), 168f);

                                    if (RobberBskill == 7)
                                    {
                                        RobberB = World.CreatePed((GTA.Native.PedHash)1885233650, new Vector3(711.889f, -977.887f, 24.0f), 168f);
                                        GTA.Native.Function.Call(GTA.Native.Hash.REQUEST_ANIM_SET, "ANIM_GROUP_MOVE_BALLISTIC");
                                        GTA.Native.Function.Call(GTA.Native.Hash.REQUEST_ANIM_SET, "MOVE_STRAFE_BALLISTIC");
                                        GTA.Native.Function.Call(GTA.Native.Hash.REQUEST_CLIP_SET, "move_ballistic_2h");
                                        Ped ped = RobberB;
                                        GTA.Native.Function.Call(GTA.Native.Hash.SET_PED_COMPONENT_VARIATION, ped, 0, 0, 0, 1);
                                        GTA.Native.Function.Call(GTA.Native.Hash.SET_PED_COMPONENT_VARIATION, ped, 1, 91, 10, 1);
                                        GTA.Native.Function.Call(GTA.Native.Hash.SET_PED_COMPONENT_VARIATION, ped, 2, 0, 0, 1);
                                        GTA.Native.Function.Call(GTA.Native.Hash.SET_PED_COMPONENT_VARIATION, ped, 3, 46, 0, 1);
                                        GTA.Native.Function.Call(GTA.Native.Hash.SET_PED_COMPONENT_VARIATION, ped, 4, 84, 10, 1);
                                        GTA.Native.Function.Call(GTA.Native.Hash.SET_PED_COMPONENT_VARIATION, ped, 5, 0, 0, 1);
                                        GTA.Native.Function.Call(GTA.Native.Hash.SET_PED_COMPONENT_VARIATION, ped, 6, 10, 0, 1);
                                        GTA.Native.Function.Call(GTA.Native.Hash.SET_PED_COMPONENT_VARIATION, ped, 7, 0, 0, 1);
                                        GTA.Native.Function.Call(GTA.Native.Hash.SET_PED_COMPONENT_VARIATION, ped, 8, 97, 10, 1);
                                        GTA.Native.Function.Call(GTA.Native.Hash.SET_PED_COMPONENT_VARIATION, ped, 9, 0, 0, 1);
                                        GTA.Native.Function.Call(GTA.Native.Hash.SET_PED_COMPONENT_VARIATION, ped, 10, 0, 0, 1);
                                        GTA.Native.Function.Call(GTA.Native.Hash.SET_PED_COMPONENT_VARIATION, ped, 11, 186, 10, 1);
                                        GTA.Native.Function.Call(GTA.Native.Hash.SET_PED_COMPONENT_VARIATION, ped, 12, 0, 0, 1);
                                        GTA.Native.Function.Call(GTA.Native.Hash.SET_PED_USING_ACTION_MODE, ped, true, -1, 0);
                                        GTA.Native.Function.Call(GTA.Native.Hash.SET_PED_MOVEMENT_CLIPSET, ped, "ANIM_GROUP_MOVE_BALLISTIC", 5.0f);
                                        GTA.Native.Function.Call(GTA.Native.Hash.SET_PED_STRAFE_CLIPSET, ped, "MOVE_STRAFE_BALLISTIC");
                                        GTA.Native.Function.Call(GTA.Native.Hash.SET_WEAPON_ANIMATION_OVERRIDE, ped, 1429513766);
                                    }
                                    // RobberB's tier table matches RobberA's values step for step;
                                    // only the order of the ragdoll and critical-hit lines
                                    // differs.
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

                                // RobberB's target spot is about 1.7 m from RobberA's, so the
                                // three robbers end up side by side rather than on one point.
                                RobberB.Position = new Vector3(11.2361f, -665.284f, 33.0f);

                                RobberB.Health = health;
                                RobberB.Armor = armor;

                                if (RobberB != null)
                                {
                                    Ped p = RobberB;
                                    PedGroup group = Game.Player.Character.CurrentPedGroup;
                                    Function.Call(Hash.SET_PED_AS_GROUP_MEMBER, p, group);
                                    Function.Call(Hash.SET_PED_COMBAT_ABILITY, p, 100);
                                    p.AddBlip();
                                    p.CurrentBlip.Sprite = (BlipSprite)270;
                                    p.CurrentBlip.Color = BlipColor.Blue;
                                    p.CurrentBlip.Name = "Heist Partner";
                                    RobberB.CanWrithe = false;

                                }














                            }
                            // RobberC repeats the same steps with its own skill field, spawn point
                            // and target spot.
                            if (RobberC != null)
                            {
                                int health = RobberC.Health;
                                int armor = RobberC.Armor;
                                if (RobberC != null)
                                {
                                    RobberC.Delete();
                                }
                                Wait(2500);
                                UI.Notify("3");
                                if (RobberCskill != 0)
                                {
                                    if (RobberCskill != 7)
                                        RobberC = World.CreatePed((PedHash)0xC05E1399, new Vector3(709.845f, -977.909f, 24.0f), 168f);

                                    if (RobberCskill == 7)
                                    {
                                        RobberC = World.CreatePed((GTA.Native.PedHash)1885233650, new Vector3(709.845f, -977.909f, 24.0f), 168f);
                                        GTA.Native.Function.Call(GTA.Native.Hash.REQUEST_ANIM_SET, "ANIM_GROUP_MOVE_BALLISTIC");
                                        GTA.Native.Function.Call(GTA.Native.Hash.REQUEST_ANIM_SET, "MOVE_STRAFE_BALLISTIC");
                                        GTA.Native.Function.Call(GTA.Native.Hash.REQUEST_CLIP_SET, "move_ballistic_2h");
                                        Ped ped = RobberC;
                                        GTA.Native.Function.Call(GTA.Native.Hash.SET_PED_COMPONENT_VARIATION, ped, 0, 0, 0, 1);
                                        GTA.Native.Function.Call(GTA.Native.Hash.SET_PED_COMPONENT_VARIATION, ped, 1, 91, 10, 1);
                                        GTA.Native.Function.Call(GTA.Native.Hash.SET_PED_COMPONENT_VARIATION, ped, 2, 0, 0, 1);
                                        GTA.Native.Function.Call(GTA.Native.Hash.SET_PED_COMPONENT_VARIATION, ped, 3, 46, 0, 1);
                                        GTA.Native.Function.Call(GTA.Native.Hash.SET_PED_COMPONENT_VARIATION, ped, 4, 84, 10, 1);
                                        GTA.Native.Function.Call(GTA.Native.Hash.SET_PED_COMPONENT_VARIATION, ped, 5, 0, 0, 1);
                                        GTA.Native.Function.Call(GTA.Native.Hash.SET_PED_COMPONENT_VARIATION, ped, 6, 10, 0, 1);
                                        GTA.Native.Function.Call(GTA.Native.Hash.SET_PED_COMPONENT_VARIATION, ped, 7, 0, 0, 1);
                                        GTA.Native.Function.Call(GTA.Native.Hash.SET_PED_COMPONENT_VARIATION, ped, 8, 97, 10, 1);
                                        GTA.Native.Function.Call(GTA.Native.Hash.SET_PED_COMPONENT_VARIATION, ped, 9, 0, 0, 1);
                                        GTA.Native.Function.Call(GTA.Native.Hash.SET_PED_COMPONENT_VARIATION, ped, 10, 0, 0, 1);
                                        GTA.Native.Function.Call(GTA.Native.Hash.SET_PED_COMPONENT_VARIATION, ped, 11, 186, 10, 1);
                                        GTA.Native.Function.Call(GTA.Native.Hash.SET_PED_COMPONENT_VARIATION, ped, 12, 0, 0, 1);
                                        GTA.Native.Function.Call(GTA.Native.Hash.SET_PED_USING_ACTION_MODE, ped, true, -1, 0);
                                        GTA.Native.Function.Call(GTA.Native.Hash.SET_PED_MOVEMENT_CLIPSET, ped, "ANIM_GROUP_MOVE_BALLISTIC", 5.0f);
                                        GTA.Native.Function.Call(GTA.Native.Hash.SET_PED_STRAFE_CLIPSET, ped, "MOVE_STRAFE_BALLISTIC");
                                        GTA.Native.Function.Call(GTA.Native.Hash.SET_WEAPON_ANIMATION_OVERRIDE, ped, 1429513766);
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
                                        // Unlike RobberA and RobberB, tier 5 here also turns off
                                        // critical hits, so RobberC at tier 5 matches tiers 6 and
                                        // 7 on that flag.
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

                                RobberC.Position = new Vector3(11.4337f, -665.958f, 33.0f);


                                RobberC.Health = health;
                                RobberC.Armor = armor;

                                if (RobberC != null)
                                {
                                    Ped p = RobberC;
                                    PedGroup group = Game.Player.Character.CurrentPedGroup;
                                    Function.Call(Hash.SET_PED_AS_GROUP_MEMBER, p, group);
                                    Function.Call(Hash.SET_PED_COMBAT_ABILITY, p, 100);
                                    p.AddBlip();
                                    p.CurrentBlip.Sprite = (BlipSprite)270;
                                    p.CurrentBlip.Color = BlipColor.Blue;
                                    p.CurrentBlip.Name = "Heist Partner";
                                    RobberC.CanWrithe = false;

                                }
                            }
                        }
                    }

                    // Guards react per living guard. If the player is within 30 m of it, every
                    // guard within 10 m of that guard turns hostile and fights. If the player aims
                    // at it, or the player is shooting at all, every guard in the list turns
                    // hostile, as long as at least one guard in the list is alive for the loop to
                    // reach these checks.
                    foreach (Ped p in Guards)
                    {
                        if (p != null)
                        {
                            if (p.IsAlive)
                            {

                                if (World.GetDistance(Game.Player.Character.Position, p.Position) <= 30f)
                                {
                                    foreach (Ped s in Guards)
                                    {
                                        if (s != null)
                                        {
                                            if (World.GetDistance(p.Position, s.Position) <= 10f)
                                            {
                                                // The relationship group HATES_PLAYER, combat
                                                // attribute 0 cleared and non-temporary events
                                                // blocked make up the hostility setup also used for
                                                // the SWAT and gang spawns in this method; the
                                                // FightAgainst task then points the guard at the
                                                // player.
                                                int hash = Function.Call<int>(Hash.GET_HASH_KEY, "HATES_PLAYER");
                                                Function.Call(Hash.SET_PED_RELATIONSHIP_GROUP_HASH, s, hash);
                                                Function.Call(Hash.SET_PED_COMBAT_ATTRIBUTES, s, 0, 0);
                                                Function.Call(Hash.SET_BLOCKING_OF_NON_TEMPORARY_EVENTS, s, true);

                                                s.Task.FightAgainst(Game.Player.Character);
                                            }
                                        }
                                    }
                                }



                                // The hostile setup here runs for every guard in the list, dead
                                // ones included, and is issued again on every call while the
                                // player keeps aiming.
                                if (Game.Player.IsTargetting(p))
                                {
                                    foreach (Ped s in Guards)
                                    {
                                        if (s != null)
                                        {

                                            int hash = Function.Call<int>(Hash.GET_HASH_KEY, "HATES_PLAYER");
                                            Function.Call(Hash.SET_PED_RELATIONSHIP_GROUP_HASH, s, hash);
                                            Function.Call(Hash.SET_PED_COMBAT_ATTRIBUTES, s, 0, 0);
                                            Function.Call(Hash.SET_BLOCKING_OF_NON_TEMPORARY_EVENTS, s, true);

                                            s.Task.FightAgainst(Game.Player.Character);
                                        }
                                    }
                                }
                                if (Game.Player.Character.IsShooting)
                                {

                                    foreach (Ped s in Guards)
                                    {
                                        if (s != null)
                                        {
                                            int hash = Function.Call<int>(Hash.GET_HASH_KEY, "HATES_PLAYER");
                                            Function.Call(Hash.SET_PED_RELATIONSHIP_GROUP_HASH, s, hash);
                                            Function.Call(Hash.SET_PED_COMBAT_ATTRIBUTES, s, 0, 0);
                                            Function.Call(Hash.SET_BLOCKING_OF_NON_TEMPORARY_EVENTS, s, true);

                                            s.Task.FightAgainst(Game.Player.Character);
                                        }
                                    }
                                }

                            }
                        }
                    }


                }



                // At wanted level 2 or more both gates rise 0.01 per call until their height
                // passes 40, whichever entrance was chosen. For example, P2 created at height 30.5
                // needs about 950 calls to get there.
                if (Game.Player.WantedLevel >= 2)
                {
                    if (P != null)
                    {
                        Prop p = P;
                        if (p.Position.Z <= 40f)
                        {
                            p.Position = new Vector3(p.Position.X, p.Position.Y, p.Position.Z + 0.01f);
                        }
                    }
                    if (P2 != null)
                    {
                        Prop p = P2;
                        if (p.Position.Z <= 40f)
                        {
                            p.Position = new Vector3(p.Position.X, p.Position.Y, p.Position.Z + 0.01f);
                        }
                    }
                }

                // The vault scene is built once when the player comes within 300 m of the Bank
                // blip, with CreateProps as the latch. Old trays, gates and vans are deleted
                // first, and the new gates are created frozen.
                if (Bank != null)
                {


                    if (World.GetDistance(Game.Player.Character.Position, Bank.Position) <= 300f)
                    {
                        if (CreateProps == false)
                        {
                            CreateProps = true;
                            foreach (Prop t in GoldTrayProps)
                            {
                                if (t != null)
                                {
                                    t.Delete();
                                }
                            }
                            if (P != null)
                            {
                                P.Delete();
                            }
                            if (P2 != null)
                            {
                                P2.Delete();
                            }
                            // P is the side gate and P2 the back gate; the entrance steps further
                            // down move them by changing their height directly, which works even
                            // though they are frozen.
                            P = World.CreateProp("prop_sec_gate_01d", new Vector3(-73.0274f, -682.0f, 32.5f), new Vector3(0f, 0f, -110f), false, false);
                            P2 = World.CreateProp("prop_sec_gate_01d", new Vector3(24.867f, -664.5428f, 30.5f), new Vector3(0f, 0f, 160f), false, false);
                            P.FreezePosition = true;
                            P2.FreezePosition = true;

                            // Fifteen loot props are placed at height 15.1 and frozen below.
                            // Looting further down reads AllTokens and the token lists, not these
                            // props.
                            Prop tray = World.CreateProp("prop_large_gold_alt_a", new Vector3(-8.299f, -680.6617f, 15.1f), new Vector3(0f, 0f, -107f), true, false);
                            GoldTrayProps.Add(tray);
                            tray = World.CreateProp("prop_large_gold_alt_b", new Vector3(3.99f, -685.1591f, 15.1f), new Vector3(0f, 0f, -110f), true, false);
                            GoldTrayProps.Add(tray);
                            tray = World.CreateProp("prop_large_gold", new Vector3(8.6718f, -664.5823f, 15.1f), new Vector3(0f, 0f, -44f), true, false);
                            GoldTrayProps.Add(tray);
                            tray = World.CreateProp("prop_large_gold_alt_c", new Vector3(1.1795f, -661.8179f, 15.1f), new Vector3(0f, 0f, 61f), true, false);
                            GoldTrayProps.Add(tray);
                            tray = World.CreateProp("prop_large_gold_alt_b", new Vector3(4.854f, -659.8202f, 15.1f), new Vector3(0f, 0f, 23f), true, false);
                            GoldTrayProps.Add(tray);
                            tray = World.CreateProp("prop_large_gold_alt_a", new Vector3(6.666f, -661.084f, 15.1f), new Vector3(0f, 0f, -21f), true, false);
                            GoldTrayProps.Add(tray);
                            tray = World.CreateProp("ex_prop_crate_money_sc", new Vector3(1.43642f, -676.3705f, 15.1f), new Vector3(0f, 0f, 62f), true, false);
                            GoldTrayProps.Add(tray);
                            tray = World.CreateProp("ex_prop_crate_money_bc", new Vector3(3.841f, -682.479f, 15.1f), new Vector3(0f, 0f, 159f), true, false);
                            GoldTrayProps.Add(tray);
                            tray = World.CreateProp("ex_prop_crate_jewels_racks_sc", new Vector3(-3.462405f, -679.8562f, 15.1f), new Vector3(0f, 0f, -105f), true, false);
                            GoldTrayProps.Add(tray);
                            tray = World.CreateProp("prop_gold_trolly_full", new Vector3(-1.028f, -668.717f, 15.1f), new Vector3(0f, 0f, -104f), true, false);
                            GoldTrayProps.Add(tray);
                            tray = World.CreateProp("ex_prop_crate_jewels_racks_bc", new Vector3(-2.35711f, -658.9437f, 15.1f), new Vector3(0f, 0f, -115f), true, false);
                            GoldTrayProps.Add(tray);
                            tray = World.CreateProp("ex_prop_crate_money_bc", new Vector3(2.382113f, -660.3473f, 15.1f), new Vector3(0f, 0f, -104f), true, false);
                            GoldTrayProps.Add(tray);
                            tray = World.CreateProp("ex_prop_crate_money_sc", new Vector3(11.34882f, -667.2488f, 15.1f), new Vector3(0f, 0f, 161f), true, false);
                            GoldTrayProps.Add(tray);
                            tray = World.CreateProp("prop_gold_trolly_full", new Vector3(-1.667244f, -674.8517f, 15.1f), new Vector3(0f, 0f, -112f), true, false);
                            GoldTrayProps.Add(tray);
                            tray = World.CreateProp("prop_large_gold_alt_c", new Vector3(6.951882f, -666.8946f, 15.1f), new Vector3(0f, 0f, 61f), true, false);
                            GoldTrayProps.Add(tray);

                            foreach (Prop t in GoldTrayProps)
                            {
                                if (t != null)
                                {
                                    t.FreezePosition = true;
                                }
                            }

                            if (Van1 != null)
                            {
                                Van1.Delete();
                            }
                            if (Van2 != null)
                            {
                                Van2.Delete();
                            }
                            if (Van3 != null)
                            {
                                Van3.Delete();
                            }
                            // Three armoured vans are parked with two rear-seat guards each, six
                            // in all, every one given a carbine rifle and added to Guards so the
                            // reaction code above covers them.
                            Van1 = World.CreateVehicle(VehicleHash.Stockade, new Vector3(-2.535118f, -707.8532f, 31f), 154f);
                            Van2 = World.CreateVehicle(VehicleHash.Stockade, new Vector3(-34.50718f, -699.7496f, 31f), 158f);
                            Van3 = World.CreateVehicle(VehicleHash.Stockade, new Vector3(-19.07012f, -703.184f, 31f), 155f);

                            Van1.CreatePedOnSeat(VehicleSeat.LeftRear, (PedHash)0x95C76ECD);
                            Van1.GetPedOnSeat(VehicleSeat.LeftRear).Weapons.Give(WeaponHash.CarbineRifle, 9999, true, true);
                            Guards.Add(Van1.GetPedOnSeat(VehicleSeat.LeftRear));
                            Van1.CreatePedOnSeat(VehicleSeat.RightRear, (PedHash)0x95C76ECD);
                            Van1.GetPedOnSeat(VehicleSeat.RightRear).Weapons.Give(WeaponHash.CarbineRifle, 9999, true, true);
                            Guards.Add(Van1.GetPedOnSeat(VehicleSeat.RightRear));

                            Van2.CreatePedOnSeat(VehicleSeat.LeftRear, (PedHash)0x95C76ECD);
                            Van2.GetPedOnSeat(VehicleSeat.LeftRear).Weapons.Give(WeaponHash.CarbineRifle, 9999, true, true);
                            Guards.Add(Van2.GetPedOnSeat(VehicleSeat.LeftRear));
                            Van2.CreatePedOnSeat(VehicleSeat.RightRear, (PedHash)0x95C76ECD);
                            Van2.GetPedOnSeat(VehicleSeat.RightRear).Weapons.Give(WeaponHash.CarbineRifle, 9999, true, true);
                            Guards.Add(Van2.GetPedOnSeat(VehicleSeat.RightRear));

                            Van3.CreatePedOnSeat(VehicleSeat.LeftRear, (PedHash)0x95C76ECD);
                            Van3.GetPedOnSeat(VehicleSeat.LeftRear).Weapons.Give(WeaponHash.CarbineRifle, 9999, true, true);
                            Guards.Add(Van3.GetPedOnSeat(VehicleSeat.LeftRear));
                            Van3.CreatePedOnSeat(VehicleSeat.RightRear, (PedHash)0x95C76ECD);
                            Van3.GetPedOnSeat(VehicleSeat.RightRear).Weapons.Give(WeaponHash.CarbineRifle, 9999, true, true);
                            Guards.Add(Van3.GetPedOnSeat(VehicleSeat.RightRear));

                            // Clearing these flags lets the two prop-removal steps under
                            // placedJammer run again for the newly built scene.
                            DeletedElv2 = false;
                            DeletedElv1 = false;

                            foreach (Ped g in Guards)
                            {
                                if (g != null)
                                {
                                    // New guards join the SECURITY_GUARD group with non-temporary
                                    // events blocked; they turn hostile only when the reaction
                                    // code moves them to HATES_PLAYER.
                                    int hash = Function.Call<int>(Hash.GET_HASH_KEY, "SECURITY_GUARD");
                                    Function.Call(Hash.SET_PED_RELATIONSHIP_GROUP_HASH, g, hash);
                                    Function.Call(Hash.SET_PED_COMBAT_ATTRIBUTES, g, 0, 0);
                                    Function.Call(Hash.SET_BLOCKING_OF_NON_TEMPORARY_EVENTS, g, true);
                                }
                            }

                            // The notice follows ENT_Used, the entrance stored at the factory; any
                            // other value shows no notice.
                            if (ENT_Used == 1)
                            {
                                UI.Notify("~y~ Lester ~w~ : Ok our Hacker has unlocked the ~y~ Side Enterance Door~ for your convience ");
                            }
                            if (ENT_Used == 2)
                            {
                                UI.Notify("~y~ Lester ~w~ : Ok our Hacker has unlocked the ~y~ Back Enterance Door~ for your convience ");
                            }

                        }
                    }
                }





                // With the side entrance chosen, gate P rises 0.01 per call while the player is
                // within 12 m, up to just above 40, and sinks 0.01 per call when the player is
                // farther away, stopping once it drops below 34.5. At wanted level 2 or more the
                // rise above and this sink cancel out while the player is far away.
                if (ENT_Used == 1)
                {
                    if (P != null)
                    {
                        Prop p = P;
                        if (World.GetDistance(Game.Player.Character.Position, p.Position) > 12f)
                        {
                            if (p.Position.Z >= 34.5f)
                            {
                                p.Position = new Vector3(p.Position.X, p.Position.Y, p.Position.Z - 0.01f);
                            }
                        }
                        if (World.GetDistance(Game.Player.Character.Position, p.Position) < 12f)
                        {
                            if (p.Position.Z <= 40f)
                            {
                                p.Position = new Vector3(p.Position.X, p.Position.Y, p.Position.Z + 0.01f);
                            }
                        }
                    }


                }


                // The back entrance works the same way with gate P2, which sinks only while its
                // height is at least 32.5.
                if (ENT_Used == 2)
                {
                    if (P2 != null)
                    {
                        Prop p = P2;
                        if (World.GetDistance(Game.Player.Character.Position, p.Position) > 12f)
                        {
                            if (p.Position.Z >= 32.5f)
                            {
                                p.Position = new Vector3(p.Position.X, p.Position.Y, p.Position.Z - 0.01f);
                            }
                        }
                        if (World.GetDistance(Game.Player.Character.Position, p.Position) < 12f)
                        {
                            if (p.Position.Z <= 40f)
                            {
                                p.Position = new Vector3(p.Position.X, p.Position.Y, p.Position.Z + 0.01f);
                            }
                        }
                    }
                }

                // While placedJammer is set, InHeist is forced on every call and the steps leading
                // to the vault timer run; the block clears placedJammer once the player reaches
                // the jammer spot, so this stage ends there.
                if (placedJammer)
                {
                    InHeist = true;
                    // Each of the two points is cleared once: when the player comes within 10 m,
                    // every prop within 4 m of it is deleted, and the flag stops a repeat until
                    // the scene is built again.
                    if (DeletedElv1 == false)
                    {
                        if (World.GetDistance(Game.Player.Character.Position, new Vector3(10.2052f, -668.200f, 33f)) < 10f)
                        {
                            DeletedElv1 = true;
                            Prop[] p = World.GetNearbyProps(new Vector3(10.2052f, -668.200f, 33f), 4f);
                            if (p.Length != 0)
                            {
                                foreach (Prop q in p)
                                {
                                    if (q != null)
                                    {
                                        q.Delete();
                                    }
                                }
                            }
                        }
                    }

                    if (DeletedElv2 == false)
                    {
                        if (World.GetDistance(Game.Player.Character.Position, new Vector3(0.7295f, -703.8784f, 16f)) < 10f)
                        {
                            DeletedElv2 = true;
                            Prop[] p = World.GetNearbyProps(new Vector3(0.7295f, -703.8784f, 16f), 4f);
                            if (p.Length != 0)
                            {
                                foreach (Prop q in p)
                                {
                                    if (q != null)
                                    {
                                        q.Delete();
                                    }
                                }
                            }
                        }



                    }


                    if (World.GetDistance(Game.Player.Character.Position, JammerPos) < 20f)
                    {
                        // The red jammer marker, 1 m wide and 2 m tall, appears only within 20 m,
                        // so it is not drawn from far away.
                        World.DrawMarker(MarkerType.VerticalCylinder, JammerPos, Vector3.Zero, Vector3.Zero, new Vector3(1.0f, 1.0f, 2f), Color.Red);
                    }

                    if (World.GetDistance(Game.Player.Character.Position, JammerPos) < 30f)
                    {
                        // Within 30 m, any prop within 1 m of the vault door point is set to yaw
                        // 160 on every call, which pins it at that angle.
                        Prop[] p = World.GetNearbyProps(new Vector3(-1.880968f, -687.0798f, 16f), 1f);
                        if (p.Length != 0)
                        {
                            foreach (Prop q in p)
                            {
                                if (q != null)
                                {
                                    q.Rotation = new Vector3(0, 0, 160);
                                }
                            }
                        }
                    }

                    // Reaching 6 m of JammerPos starts the vault timer. The last prop found at the
                    // door point becomes VaultD, the alarm starts, and placedJammer is cleared so
                    // this runs once.
                    if (World.GetDistance(Game.Player.Character.Position, JammerPos) < 6f)
                    {

                        Prop[] p = World.GetNearbyProps(new Vector3(-1.880968f, -687.0798f, 16f), 1f);
                        if (p.Length != 0)
                        {
                            foreach (Prop q in p)
                            {
                                if (q != null)
                                {
                                    VaultD = q;
                                    // One notice showing the rotation is raised for each prop
                                    // found within 1 m.
                                    UI.Notify("Rot" + q.Rotation);
                                }
                            }
                        }
                        // The Burglar_Bell sound from the Generic_Alarms set plays at JammerPos
                        // under the Alarm_Sound id; STOP_SOUND uses the same id on pass or death.
                        GTA.Native.Function.Call(Hash.PLAY_SOUND_FROM_COORD, Alarm_Sound, "Burglar_Bell", JammerPos.X, JammerPos.Y, JammerPos.Z, "Generic_Alarms", 0, 0, 0);
                        placedJammer = false;



                        // Hackerskill sets the countdown length: 0 gives 300 and 5 gives 120, and
                        // any other value leaves Waittime as it was. Each unit lasts 30 calls, so
                        // 300 means 9000 calls.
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


                        DisplayHelpTextThisFrame("~y~ Lester ~w~ :ok the jammer is decoding the safes security, defend the cops");
                        Wait(200);
                        DisplayHelpTextThisFrame("~y~ Lester ~w~ : Time untill Vault Opens : " + Waittime);
                        // With VaultUnlocked false, the countdown block keeps VaultD at yaw 160
                        // until Waittime reaches 0.
                        VaultUnlocked = false;
                        TriggerVault = true;
                        // MaxPay is drawn once per vault run, from 75,000,000 up to 224,999,999,
                        // because Next excludes its upper bound; looting stops when CurrentPay
                        // reaches it.
                        var randomnumber = new System.Random();
                        MaxPay = randomnumber.Next(75000000, 225000000);
                    }
                }

                // In the countdown stage, SWAT waves are rolled every 120 calls, the wanted level
                // is pinned at 5, the door is held shut and Waittime falls by one every 30 calls.
                if (TriggerVault)
                {
                    // SwatTimer climbs to 120 and is reset in the same call, so a wave roll
                    // happens once every 120 calls; the looting stage reuses this counter.
                    if (SwatTimer != 120)
                    {
                        SwatTimer++;
                    }
                    if (SwatTimer == 120)
                    {
                        SwatTimer = 0;
                        var randomnumber = new System.Random();
                        // Next(1, 100) gives 1 to 99. A first wave needs num below 20, which is 19
                        // of 99 values. A second wave needs num2 below 20 and num above 20, so
                        // both waves never come from one roll, and num equal to 20 blocks both.
                        int num = (randomnumber.Next(1, 100));
                        int num2 = (randomnumber.Next(1, 100));

                        //20%
                        if (num < 20)
                        {
                            // A wave is three peds at one fixed door point, each given an AP
                            // pistol, made hostile, told to fight and added to Guards, so guard
                            // reactions and cleanup cover them. This wave needs the player within
                            // 400 m of JammerPos and the other within 300 m, and the notice shows
                            // once per ped.
                            for (int i = 0; i < 3; i++)
                            {
                                if (World.GetDistance(Game.Player.Character.Position, JammerPos) < 400f)
                                {
                                    Ped p = World.CreatePed((PedHash)0x63858A4A, new Vector3(-14.5376f, -694.226f, 16f), 24f);
                                    int hash = Function.Call<int>(Hash.GET_HASH_KEY, "HATES_PLAYER");
                                    Function.Call(Hash.SET_PED_RELATIONSHIP_GROUP_HASH, p, hash);
                                    Function.Call(Hash.SET_PED_COMBAT_ATTRIBUTES, p, 0, 0);
                                    Function.Call(Hash.SET_BLOCKING_OF_NON_TEMPORARY_EVENTS, p, true);
                                    p.Weapons.Give(WeaponHash.APPistol, 9999, true, true);
                                    p.Task.FightAgainst(Game.Player.Character);
                                    Guards.Add(p);
                                    UI.Notify("~y~ Lester ~w~ : Grouppe 6 have burst through the doors in an attempt to stop you");
                                }
                            }
                        }

                        //20%
                        if (num2 < 20)
                        {
                            // The second wave spawns at a different fixed door point with the same
                            // setup as the first.
                            if (num > 20)
                            {
                                for (int i = 0; i < 3; i++)
                                {
                                    if (World.GetDistance(Game.Player.Character.Position, JammerPos) < 300f)
                                    {
                                        Ped p = World.CreatePed((PedHash)0x63858A4A, new Vector3(6.26812f, -708.677f, 16f), 24f);
                                        int hash = Function.Call<int>(Hash.GET_HASH_KEY, "HATES_PLAYER");
                                        Function.Call(Hash.SET_PED_RELATIONSHIP_GROUP_HASH, p, hash);
                                        Function.Call(Hash.SET_PED_COMBAT_ATTRIBUTES, p, 0, 0);
                                        Function.Call(Hash.SET_BLOCKING_OF_NON_TEMPORARY_EVENTS, p, true);
                                        p.Weapons.Give(WeaponHash.APPistol, 9999, true, true);
                                        p.Task.FightAgainst(Game.Player.Character);
                                        Guards.Add(p);
                                        UI.Notify("~y~ Lester ~w~ : Grouppe 6 have burst through the doors in an attempt to stop you");
                                    }
                                }
                            }

                        }



                    }


                    // Setting wanted level 5 on every call keeps it from falling while the
                    // countdown runs.
                    Game.Player.WantedLevel = 5;
                    if (VaultUnlocked == false)
                    {
                        if (VaultD != null)
                        {
                            VaultD.Rotation = new Vector3(0, 0, 160);
                        }

                    }

                    // timer counts up to 30 calls; each time it reaches 30 it resets, Waittime
                    // drops by one and the remaining time is shown. For example, Waittime 120 from
                    // Hackerskill 5 runs out after 3600 calls.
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
                            Game.Player.WantedLevel = 5;
                            DisplayHelpTextThisFrame("~y~ Lester ~w~: Time untill Vault Opens : " + Waittime);

                        }
                    }
                    // When Waittime reaches 0, TriggerVault is cleared and VaultOpen set, and the
                    // looting block that comes next starts in the same call.
                    if (Waittime == 0)
                    {
                        TriggerVault = false;
                        DefendingCops = true;
                        VaultOpen = true;
                        VaultUnlocked = true;
                        DisplayHelpTextThisFrame("~y~ Lester ~w~ : ok head into the vault and secure as much loot as you can!");

                    }

                }

                // In the looting stage the wanted level stays at 5 and SWAT waves keep coming
                // while CurrentPay is below MaxPay; the stage ends when MaxPay is reached or the
                // player is more than 300 m from BankMarker.
                if (VaultOpen)
                {
                    Game.Player.WantedLevel = 5;
                    if (CurrentPay < MaxPay)
                    {
                        // The looting stage goes on from whatever SwatTimer value the countdown
                        // left, with the same 120-call cycle and the same wave rules.
                        if (SwatTimer != 120)
                        {
                            SwatTimer++;
                        }
                        if (SwatTimer == 120)
                        {
                            SwatTimer = 0;
                            var randomnumber = new System.Random();
                            int num = (randomnumber.Next(1, 100));
                            int num2 = (randomnumber.Next(1, 100));

                            //20%
                            if (num < 20)
                            {
                                for (int i = 0; i < 3; i++)
                                {
                                    if (World.GetDistance(Game.Player.Character.Position, JammerPos) < 400f)
                                    {
                                        Ped p = World.CreatePed((PedHash)0x63858A4A, new Vector3(-14.5376f, -694.226f, 16f), 24f);
                                        int hash = Function.Call<int>(Hash.GET_HASH_KEY, "HATES_PLAYER");
                                        Function.Call(Hash.SET_PED_RELATIONSHIP_GROUP_HASH, p, hash);
                                        Function.Call(Hash.SET_PED_COMBAT_ATTRIBUTES, p, 0, 0);
                                        Function.Call(Hash.SET_BLOCKING_OF_NON_TEMPORARY_EVENTS, p, true);
                                        p.Weapons.Give(WeaponHash.APPistol, 9999, true, true);
                                        p.Task.FightAgainst(Game.Player.Character);
                                        Guards.Add(p);
                                        UI.Notify("~y~ Lester ~w~ : Grouppe 6 have burst through the doors in an attempt to stop you");
                                    }
                                }
                            }

                            //20%
                            if (num2 < 20)
                            {
                                if (num > 20)
                                {
                                    for (int i = 0; i < 3; i++)
                                    {
                                        if (World.GetDistance(Game.Player.Character.Position, JammerPos) < 300f)
                                        {
                                            Ped p = World.CreatePed((PedHash)0x63858A4A, new Vector3(6.26812f, -708.677f, 16f), 24f);
                                            int hash = Function.Call<int>(Hash.GET_HASH_KEY, "HATES_PLAYER");
                                            Function.Call(Hash.SET_PED_RELATIONSHIP_GROUP_HASH, p, hash);
                                            Function.Call(Hash.SET_PED_COMBAT_ATTRIBUTES, p, 0, 0);
                                            Function.Call(Hash.SET_BLOCKING_OF_NON_TEMPORARY_EVENTS, p, true);
                                            p.Weapons.Give(WeaponHash.APPistol, 9999, true, true);
                                            p.Task.FightAgainst(Game.Player.Character);
                                            Guards.Add(p);
                                            UI.Notify("~y~ Lester ~w~ : Grouppe 6 have burst through the doors in an attempt to stop you");
                                        }
                                    }
                                }
                            }



                        }
                    }



                    // The try around the loot loop turns any exception, for example an index past
                    // the end of TokenAmount, TokenSize or AllTokens when one is shorter than
                    // TokenMarker, into the Error 1 notice instead of leaving the method.
                    try
                    {
                        // Every entry in TokenMarker is visited, so each pile is drawn and can be
                        // looted.
                        for (int i = 0; i < TokenMarker.Count; i++)
                        {
                            // A pile counts while its marker size is at least 0.1 and it has at
                            // least one grab left; the marker uses that size on all three axes, so
                            // it visibly shrinks as it is looted.
                            if (TokenMarker[i] >= 0.1)
                            {
                                if (TokenAmount[i] >= 1)
                                {
                                    World.DrawMarker(MarkerType.VerticalCylinder, AllTokens[i], Vector3.Zero, Vector3.Zero, new Vector3(TokenMarker[i], TokenMarker[i], TokenMarker[i]), Color.Blue);
                                    // Prompts, pay and the size drop apply only within 2 m of the
                                    // pile's position in AllTokens.
                                    if (World.GetDistance(Game.Player.Character.Position, AllTokens[i]) < 2f)
                                    {
                                        if (Game.IsControlPressed(2, GTA.Control.Context))
                                        {
                                            // While Context is held, each call takes 0.05 to 0.32
                                            // off the marker size, from Next(5, 33) / 100. For
                                            // example, a size of 0.5 hit by 0.2 and then 0.25
                                            // leaves 0.05, which is below 0.1, so the pile stops
                                            // showing.
                                            var randomnumber = new System.Random();
                                            float newmark = (randomnumber.Next(5, 33) / 100f);
                                            TokenMarker[i] = TokenMarker[i] - newmark;
                                            Wait(1);
                                        }
                                        if (CurrentPay <= MaxPay)
                                        {
                                            DisplayHelpTextThisFrame("Press ~INPUT_CONTEXT~ to grab loot, Value accumalated: $" + CurrentPay.ToString("N"));
                                        }
                                        // The MAX suffix appears once CurrentPay has reached
                                        // MaxPay.
                                        if (CurrentPay >= MaxPay)
                                        {
                                            DisplayHelpTextThisFrame("Press ~INPUT_CONTEXT~ to grab loot, Value accumalated : $" + CurrentPay.ToString("N") + " (MAX) ");
                                        }


                                        // Standing at a pile within 200 m of BankMarker after the
                                        // countdown pins the wanted level at 5 again.
                                        if (World.GetDistance(Game.Player.Character.Position, BankMarker) < 200f)
                                        {
                                            if (Waittime == 0)
                                                Game.Player.WantedLevel = 5;
                                        }

                                        if (Game.IsControlPressed(2, GTA.Control.Context))
                                        {
                                            // A grab is allowed while CurrentPay is not above
                                            // MaxPay. It turns every guard in the list hostile,
                                            // adds a random sum chosen by TokenSize and removes
                                            // one from TokenAmount; a size outside 1 to 5 still
                                            // uses up a grab but adds nothing.
                                            if (CurrentPay <= MaxPay)
                                            {
                                                foreach (Ped p in Guards)
                                                {
                                                    if (p != null)
                                                    {
                                                        int hash = Function.Call<int>(Hash.GET_HASH_KEY, "HATES_PLAYER");
                                                        Function.Call(Hash.SET_PED_RELATIONSHIP_GROUP_HASH, p, hash);
                                                        Function.Call(Hash.SET_PED_COMBAT_ATTRIBUTES, p, 0, 0);
                                                        Function.Call(Hash.SET_BLOCKING_OF_NON_TEMPORARY_EVENTS, p, true);
                                                        p.Task.FightAgainst(Game.Player.Character);
                                                    }
                                                }
                                                var randomnumber = new System.Random();
                                                // The ranges by size, upper bound excluded, are: 1
                                                // gives 325,000 to 749,999; 2 gives 925,000 to
                                                // 1,849,999; 3 gives 1,500,000 to 7,499,999; 4 gives
                                                // 7,000,000 to 14,999,999; 5 gives 10,000,000 to
                                                // 29,999,999. Since a grab is allowed right up to
                                                // MaxPay, the total can pass MaxPay by up to one
                                                // grab.
                                                if (TokenSize[i] == 1)
                                                {

                                                    CurrentPay = CurrentPay + (randomnumber.Next(325000, 750000));

                                                }
                                                if (TokenSize[i] == 2)
                                                {

                                                    CurrentPay = CurrentPay + (randomnumber.Next(925000, 1850000));
                                                }
                                                if (TokenSize[i] == 3)
                                                {

                                                    CurrentPay = CurrentPay + (randomnumber.Next(1500000, 7500000));
                                                }
                                                if (TokenSize[i] == 4)
                                                {

                                                    CurrentPay = CurrentPay + (randomnumber.Next(7000000, 15000000));
                                                }
                                                if (TokenSize[i] == 5)
                                                {

                                                    CurrentPay = CurrentPay + (randomnumber.Next(10000000, 30000000));
                                                }


                                                TokenAmount[i]--;
                                                // The Wait(1) earlier and this 200 ms Wait hold the
                                                // script between grabs, so holding Context gives at
                                                // most about five grabs a second. The cash sound
                                                // plays after each grab, with the LoadMPData audio
                                                // flag on only around it.
                                                Wait(200);
                                                Audio.SetAudioFlag("LoadMPData", true);
                                                Audio.PlaySoundFrontend("LOCAL_PLYR_CASH_COUNTER_COMPLETE", "DLC_HEISTS_GENERAL_FRONTEND_SOUNDS");
                                                Audio.SetAudioFlag("LoadMPData", false);



                                            }
                                        }
                                    }

                                }


                            }
                        }
                    }
                    catch (Exception)
                    {
                        UI.Notify("Error 1");
                    }




                    // Reaching MaxPay ends looting and starts escapingcops; clearing VaultOpen
                    // means this block and its messages run once.
                    if (CurrentPay >= MaxPay)
                    {
                        TriggerVault = false;
                        DefendingCops = false;
                        VaultOpen = false;
                        escapingcops = true;
                        Bank.ShowRoute = false;

                        DisplayHelpTextThisFrame("Value accumalated : $" + CurrentPay.ToString("N") + " (MAX) ");
                        GTA.UI.Notify("~y~ Lester ~w~ : You have got all the loot you can, escape the cops");

                    }


                    // Going more than 300 m from BankMarker also ends looting, and CurrentPay
                    // keeps whatever it has reached.
                    if (World.GetDistance(Game.Player.Character.Position, BankMarker) > 300f)
                    {
                        TriggerVault = false;
                        DefendingCops = false;
                        VaultOpen = false;
                        escapingcops = true;
                        Bank.ShowRoute = false;
                    }
                    else if (World.GetDistance(Game.Player.Character.Position, BankMarker) < 300f)
                    {
                        if (Waittime == 0)
                            Game.Player.WantedLevel = 5;
                    }


                }

                // The escape stage puts roadblocks and patrols in place once, pins the wanted
                // level at 5 near the bank, and hands over to the factory step when the wanted
                // level reaches 0.
                if (escapingcops)
                {
                    // CreateSecondaryCops latches the setup so it runs once. Spikes, vehicles and
                    // peds left from earlier stages are deleted first, then six riot vans, each
                    // with an officer standing beside it, are placed at fixed points.
                    if (!CreateSecondaryCops)
                    {
                        CreateSecondaryCops = true;
                        foreach (Prop p in Spikes)
                        {
                            if (p != null)
                            {
                                p.Delete();
                            }

                        }
                        foreach (Vehicle v in Veh)
                        {
                            if (v != null)
                            {
                                v.Delete();
                            }

                        }

                        foreach (Ped v in Peds)
                        {
                            if (v != null)
                            {
                                v.Delete();
                            }

                        }

                        Vehicle v1 = World.CreateVehicle(VehicleHash.Riot, new Vector3(-64.5519f, -539.9363f, 31f), 90f);
                        Veh.Add(v1);
                        Ped p1 = World.CreatePed((PedHash)0x15F8700D, new Vector3(-58.829f, -539.9288f, 31f), -71f);
                        Peds.Add(p1);

                        v1 = World.CreateVehicle(VehicleHash.Riot, new Vector3(-1619.488f, -707.8462f, 10f), 66f);
                        Veh.Add(v1);
                        p1 = World.CreatePed((PedHash)0x15F8700D, new Vector3(-1623.639f, -706.4884f, 11f), 47f);
                        Peds.Add(p1);

                        v1 = World.CreateVehicle(VehicleHash.Riot, new Vector3(414.8151f, -542.3892f, 28f), -37f);
                        Veh.Add(v1);
                        p1 = World.CreatePed((PedHash)0x15F8700D, new Vector3(412.0677f, -546.7636f, 28f), 160.2405f);
                        Peds.Add(p1);

                        v1 = World.CreateVehicle(VehicleHash.Riot, new Vector3(927.0449f, -841.4202f, 43f), 24f);
                        Veh.Add(v1);
                        p1 = World.CreatePed((PedHash)0x15F8700D, new Vector3(924.7476f, -841.9084f, 43f), 88f);
                        Peds.Add(p1);

                        v1 = World.CreateVehicle(VehicleHash.Riot, new Vector3(1628.882f, -960.575f, 62f), -146f);
                        Veh.Add(v1);
                        p1 = World.CreatePed((PedHash)0x15F8700D, new Vector3(1626.012f, -953.5488f, 62f), 117f);
                        Peds.Add(p1);


                        v1 = World.CreateVehicle(VehicleHash.Riot, new Vector3(-2190.728f, -332.1729f, 12f), 111f);
                        Veh.Add(v1);
                        p1 = World.CreatePed((PedHash)0x15F8700D, new Vector3(-2189.011f, -334.2067f, 13f), -164f);
                        Peds.Add(p1);


                        // 51 Police4 cars are placed 250 to 2999 m from the marker and moved to
                        // the nearest street. Each gets a driver sent wandering within 500 m, to
                        // be woken by the chase logic at the top. One Random serves every pass, so
                        // the cars get a spread of distances.
                        var randomnumber = new System.Random();
                        for (int i = 0; i < 51; i++)
                        {
                            float dist = randomnumber.Next(250, 3000);
                            v1 = World.CreateVehicle(VehicleHash.Police4, BankMarker.Around(dist));

                            v1.PlaceOnNextStreet();
                            Veh.Add(v1);
                            p1 = World.CreatePed((PedHash)0x15F8700D, v1.Position, -164f);
                            p1.SetIntoVehicle(v1, VehicleSeat.Driver);

                            p1.Task.DriveTo(v1, v1.Position.Around(500f), 30f, 80);


                            Peds.Add(p1);


                        }


                        // Each ped in the list, the six roadblock officers and the 51 drivers
                        // among them, is given a pistol and a carbine rifle.
                        foreach (Ped w in Peds)
                        {
                            if (w != null)
                            {
                                w.Weapons.Give(WeaponHash.Pistol, 9999, true, true);
                                w.Weapons.Give(WeaponHash.CarbineRifle, 9999, true, true);
                            }
                        }


                    }


                    // Near the bank, every ped within 2000 m is made fully opaque (alpha 255) and
                    // the wanted level is pinned at 5, so the player must leave the 300 m zone
                    // before the level can fall.
                    if (World.GetDistance(Game.Player.Character.Position, BankMarker) < 300f)
                    {
                        Ped[] p = World.GetNearbyPeds(Game.Player.Character.Position, 2000f);
                        if (p.Length != 0)
                        {
                            foreach (Ped q in p)
                            {
                                if (q != null)
                                {
                                    q.Alpha = 255;
                                }
                            }
                        }

                        Game.Player.WantedLevel = 5;
                    }



                    // Once the wanted level drops to 0, the escape ends and the drive to
                    // FactoryPos begins.
                    if (Game.Player.WantedLevel == 0)
                    {
                        DisplayHelpTextThisFrame("~y~ Lester ~w~ : go to the factory to get the money");
                        escapingcops = false;
                        HeadingtoFactory = true;
                    }

                }



                // The payout runs once the player, with no wanted level and with InHeist and
                // HeadingtoFactory both set, gets within 4 m of FactoryPos; the 6 m marker shows
                // from 100 m.
                if (HeadingtoFactory)
                {
                    if (InHeist)
                    {



                        Bank.ShowRoute = false;


                        if (Game.Player.WantedLevel == 0)
                        {
                            if (World.GetDistance(Game.Player.Character.Position, FactoryPos) < 100f)
                            {
                                World.DrawMarker(MarkerType.VerticalCylinder, FactoryPos, Vector3.Zero, Vector3.Zero, new Vector3(6.0f, 6.0f, 2f), Color.Red);
                            }
                            if (World.GetDistance(Game.Player.Character.Position, FactoryPos) < 4f)
                            {
                                // The alarm started at the jammer is stopped through the same
                                // Alarm_Sound id, and the player's component slot 9 is set back to
                                // drawable 0.
                                Function.Call(Hash.STOP_SOUND, Alarm_Sound);

                                Function.Call(Hash.SET_PED_COMPONENT_VARIATION, Game.Player.Character, 9, 0, 0, 1);


                                HeadingtoFactory = false;


                                // CrewAlive starts at 1 for the player and adds one for each
                                // living robber. It only feeds the result screen and does not
                                // change the split.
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



                                // PlayerCut is what is left after TotalCost. For example,
                                // CurrentPay 120,000,000 and TotalCost 30,000,000 give 90,000,000,
                                // cast to int for the screen and the payout. A TotalCost above
                                // CurrentPay makes the cut negative, and the player's money then
                                // goes down.
                                float PlayerCut = CurrentPay - TotalCost;



                                MissionScreen MissionScreen = new MissionScreen();



                                // The pass screen receives the cut, the crew cost, the crew count
                                // and the call count in HeistTime, which is reset on the next
                                // line.
                                MissionScreen.SetPass("", (int)PlayerCut, (int)TotalCost, "The Player has died", CrewAlive, HeistTime, 5);








                                HeistTime = 0;

                                // The screen fades out for 300 ms while the heist's entities are
                                // deleted, then fades back in; each Wait holds the script until
                                // its fade has run.
                                Game.FadeScreenOut(300);
                                Wait(300);


                                foreach (Prop p in Spikes)
                                {
                                    if (p != null)
                                    {
                                        p.Delete();
                                    }

                                }
                                foreach (Vehicle v in Veh)
                                {
                                    if (v != null)
                                    {
                                        v.Delete();
                                    }

                                }

                                foreach (Ped v in Peds)
                                {
                                    if (v != null)
                                    {
                                        v.Delete();
                                    }

                                }

                                // The robbers, the Bank blip, the getaway car, Insurgent and
                                // Kuruma with their blips, and every guard are removed. Peds and
                                // the Bank blip get a second pass after the fade-in.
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
                                foreach (Ped s in Guards)
                                {
                                    if (s != null)
                                    {
                                        s.Delete();
                                    }
                                }
                                Wait(300);
                                Game.FadeScreenIn(300);
                                foreach (Ped v in Peds)
                                {
                                    if (v != null)
                                    {
                                        v.Delete();
                                    }

                                }
                                if (Bank != null)
                                {
                                    Bank.Remove();
                                }



                                DisplayHelpTextThisFrame("~y~ Lester ~w~ :The Union Depository Heist Complete");

                                // All stage flags are cleared so none of the heist blocks above
                                // act on the next call.
                                TriggerVault = false;
                                DefendingCops = false;
                                VaultOpen = false;
                                escapingcops = false;

                                Bank.ShowRoute = false;



                                TriggerVault = false;
                                DefendingCops = false;
                                VaultOpen = false;
                                VaultUnlocked = false;

                                InHeist = false;

                                // Money is added only here, after the pass screen, so a death
                                // before reaching the factory pays nothing.
                                Game.Player.Money += (int)PlayerCut;
                                HeadingtoFactory = false;
                                // HeistStage 1 is written under UNION_DEPOSITORY and saved, so the
                                // progress is kept the next time Config is read.
                                HeistStage = 1;

                                Config.SetValue("UNION_DEPOSITORY", "HeistStage", HeistStage);
                                Config.Save();

                                GTA.UI.Notify("~b~ Heist Complete ~w~");

                                GTA.UI.Notify("~b~ Player Cut ~w~ : $" + PlayerCut.ToString("N"));
                                GTA.UI.Notify("~b~ Crew Cut ~w~ : $" + TotalCost.ToString("N"));

                            }

                        }

                    }
                }
            }
            // A death during the heist deletes the same entities as the pass path, clears the
            // stage flags, then waits 20 s before the fail notice and screen; nothing is paid.
            if (!Game.Player.IsAlive)
            {


                if (InHeist)
                {
                    // The alarm is stopped and component slot 9 reset just as in the pass path.
                    Function.Call(Hash.STOP_SOUND, Alarm_Sound);

                    Function.Call(Hash.SET_PED_COMPONENT_VARIATION, Game.Player.Character, 9, 0, 0, 1);


                    HeadingtoFactory = false;

                    InHeist = false;
                    Game.FadeScreenOut(300);
                    Wait(300);
                    if (RobberA != null)
                    {
                        RobberA.Delete();
                    }
                    if (Bank != null)
                    {
                        Bank.Remove();
                    }
                    foreach (Prop p in Spikes)
                    {
                        if (p != null)
                        {
                            p.Delete();
                        }

                    }
                    foreach (Vehicle v in Veh)
                    {
                        if (v != null)
                        {
                            v.Delete();
                        }

                    }

                    foreach (Ped v in Peds)
                    {
                        if (v != null)
                        {
                            v.Delete();
                        }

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
                    foreach (Ped v in Peds)
                    {
                        if (v != null)
                        {
                            v.Delete();
                        }

                    }
                    foreach (Ped s in Guards)
                    {
                        if (s != null)
                        {
                            s.Delete();
                        }
                    }
                    Wait(300);
                    Game.FadeScreenIn(300);



                    TriggerVault = false;
                    DefendingCops = false;
                    VaultOpen = false;
                    escapingcops = false;

                    Bank.ShowRoute = false;



                    TriggerVault = false;
                    DefendingCops = false;
                    VaultOpen = false;
                    VaultUnlocked = false;

                    InHeist = false;
                    HeadingtoFactory = false;


                    DisplayHelpTextThisFrame("~y~ Lester ~w~ : The Union Depository Heist Failed");
                    // This 20 s Wait holds the entire script, menus and later calls included,
                    // before the fail notice appears.
                    Wait(20000);
                    UI.Notify("~b~ The Union Depository Heist was failed!~w~");

                    MissionScreen MissionScreen = new MissionScreen();

                    // The failure screen gets the frame count in HeistTime, which is then reset so
                    // a later run counts from 0.
                    MissionScreen.SetFail("", 0, 0, "you Died!", 0, HeistTime, 5);
                    HeistTime = 0;

                }
            }
            // Within 100 m the delivery marker is drawn. Within 3 m in any vehicle, one press of
            // Context stores the car through SaveCar, sets HeistStage 6, saves Config and removes
            // the delivery blip; IsControlJustPressed fires only on the press, so holding the key
            // does not repeat it.
            if (LookingForVehicle)
            {
                if (World.GetDistance(Game.Player.Character.Position, DeliveryLoc) < 100f)
                {
                    World.DrawMarker(MarkerType.VerticalCylinder, DeliveryLoc, Vector3.Zero, Vector3.Zero, new Vector3(6.0f, 6.0f, 2f), Color.Red);

                    if (World.GetDistance(Game.Player.Character.Position, DeliveryLoc) < 3f)
                    {
                        if (Game.Player.Character.CurrentVehicle != null)
                        {
                            DisplayHelpTextThisFrame("Press ~INPUT_CONTEXT~ to use this vehicle in the Union Depository Heist");
                            if (Game.IsControlJustPressed(2, GTA.Control.Context))
                            {
                                DisplayHelpTextThisFrame("~y~ Lester ~w~ : Ok good, we can finaly move on the Union Depository  ~y~|| Mission Complete ||~w~");
                                SaveCar.LoadIniFile("scripts//Payday_GetawayCar.ini");
                                SaveCar.Save();
                                UI.Notify("~y~ Lester ~w~ : Ok we will use this car in the Union Depository Heist");
                                //GETAWAY CAR SETTINGS
                                HeistStage = 6;
                                Config.SetValue("UNION_DEPOSITORY", "HeistStage", HeistStage);
                                Config.Save();
                                LookingForVehicle = false;
                                if (DeliveryPoint != null)
                                    DeliveryPoint.Remove();
                            }
                        }
                        else
                        {
                            // On foot within 3 m, the player is told a vehicle is needed and
                            // nothing is stored.
                            DisplayHelpTextThisFrame("~y~ Lester ~w~ : You need a vehicle for the Union Depository Heist, deliver one here");
                        }
                    }


                }
            }

            // C4_1Detonated and C4_2Detonated turn true when each charge is placed, not when it
            // explodes. While a flag is false its generator marker is drawn, and a Context press
            // within 3 m places a frozen C4 prop there.
            if (C4_1Detonated == false || C4_2Detonated == false)
            {

                if (C4_1Detonated == false)
                {
                    World.DrawMarker(MarkerType.VerticalCylinder, Gen1, Vector3.Zero, Vector3.Zero, new Vector3(1.0f, 1.0f, 1f), Color.Red);
                    if (World.GetDistance(Game.Player.Character.Position, Gen1) < 3f)
                    {
                        DisplayHelpTextThisFrame("Press ~INPUT_CONTEXT~ to place C4");
                        if (Game.IsControlJustPressed(2, GTA.Control.Context))
                        {
                            C4_1 = World.CreateProp("prop_c4_final", Gen1, true, true);
                            C4_1.FreezePosition = true;
                            C4_1Detonated = true;
                        }
                    }
                }
                if (C4_2Detonated == false)
                {
                    World.DrawMarker(MarkerType.VerticalCylinder, Gen2, Vector3.Zero, Vector3.Zero, new Vector3(1.0f, 1.0f, 1f), Color.Red);
                    if (World.GetDistance(Game.Player.Character.Position, Gen2) < 3f)
                    {
                        DisplayHelpTextThisFrame("Press ~INPUT_CONTEXT~ to place C4");
                        if (Game.IsControlJustPressed(2, GTA.Control.Context))
                        {
                            C4_2 = World.CreateProp("prop_c4_final", Gen2, true, true);
                            C4_2.FreezePosition = true;
                            C4_2Detonated = true;
                        }



                    }

                }

            }

            // With both charges placed, the prompt shows every call, and the throw-grenade control
            // plays the blast scene once, with Detonated as the latch; the whole scene runs inside
            // one call because of its Waits.
            if (C4_1Detonated == true && C4_2Detonated == true)
            {
                DisplayHelpTextThisFrame("Press ~INPUT_THROW_GRENADE~ to detonate the C4");
                if (Game.IsControlJustPressed(2, GTA.Control.ThrowGrenade))
                {

                    if (Detonated == false)
                    {
                        C4_1Detonated = true;
                        C4_2Detonated = true;

                        Detonated = true;
                        // A script camera at CameraPos1 with yaw CameraRot1 and field of view 100
                        // takes over rendering; the player is moved to the camera spot, made
                        // invincible and hidden during the blasts.
                        Cam = World.CreateCamera(CameraPos1, new Vector3(0, 0, CameraRot1), 100);
                        Cam.IsActive = true;
                        Cam.FarClip = 2000;
                        Function.Call(Hash.REQUEST_SCALEFORM_MOVIE, "instructional_buttons");


                        Game.Player.Character.Position = CameraPos1;
                        // RENDER_SCRIPT_CAMS with 1 turns on script-camera rendering, and each
                        // later call with 0 turns it off.
                        GTA.Native.Function.Call(GTA.Native.Hash.RENDER_SCRIPT_CAMS, 1, 0, 3000, 1, 0);
                        World.RenderingCamera = Cam;

                        Game.Player.Character.IsInvincible = true;
                        Game.Player.Character.IsVisible = false;
                        UI.Notify("1");
                        // One hundred rounds of two type-34 explosions around the generators, 25
                        // ms apart, last about 5 s (100 × 50 ms).
                        for (int i = 0; i < 100; i++)
                        {
                            Wait(25);
                            World.AddExplosion(Gen2.Around(5f), (ExplosionType)34, 10f, 5f);
                            Wait(25);
                            World.AddExplosion(Gen1.Around(5f), (ExplosionType)34, 10f, 5f);
                        }
                        UI.Notify("2");

                        GTA.Native.Function.Call(GTA.Native.Hash.RENDER_SCRIPT_CAMS, 0, 0, 3000, 1, 0);
                        Cam.IsActive = false;
                        if (Cam != null)
                        {
                            Cam.Destroy();
                        }

                        // A second camera at CameraPos2 with yaw CameraRot2 shows the getaway
                        // shot.
                        Cam = World.CreateCamera(CameraPos2, new Vector3(0, 0, CameraRot2), 100);
                        Cam.IsActive = true;
                        Cam.FarClip = 2000;
                        World.RenderingCamera = Cam;
                        UI.Notify("3");

                        // The car depends on the player model: each of three models gets its own
                        // vehicle and colour index at the same spot, is seated as driver and is
                        // sent off at speed 40.
                        if (Game.Player.Character.Model == PedHash.Franklin) //Franklin
                        {
                            PlayerVehicle = World.CreateVehicle(VehicleHash.Buffalo2, new Vector3(1027.05f, -244.141f, 43f), -169f);
                            PlayerVehicle.PrimaryColor = (VehicleColor)111;
                            PlayerVehicle.SecondaryColor = (VehicleColor)111;
                            Game.Player.Character.SetIntoVehicle(PlayerVehicle, VehicleSeat.Driver);
                            PlayerVehicle.Speed = 40;
                        }
                        if (Game.Player.Character.Model == PedHash.Trevor) //Trevor
                        {
                            PlayerVehicle = World.CreateVehicle(VehicleHash.Bodhi2, new Vector3(1027.05f, -244.141f, 43f), -169f);
                            PlayerVehicle.PrimaryColor = (VehicleColor)30;
                            PlayerVehicle.SecondaryColor = (VehicleColor)30;
                            Game.Player.Character.SetIntoVehicle(PlayerVehicle, VehicleSeat.Driver);
                            PlayerVehicle.Speed = 40;
                        }

                        if (Game.Player.Character.Model == PedHash.Michael) //Michael
                        {
                            PlayerVehicle = World.CreateVehicle(VehicleHash.Tailgater, new Vector3(1027.05f, -244.141f, 43f), -169f);
                            PlayerVehicle.PrimaryColor = (VehicleColor)0;
                            PlayerVehicle.SecondaryColor = (VehicleColor)0;
                            Game.Player.Character.SetIntoVehicle(PlayerVehicle, VehicleSeat.Driver);
                            PlayerVehicle.Speed = 40;
                        }
                        UI.Notify("4");

                        Game.Player.Character.IsVisible = true;
                        PlayerVehicle.IsInvincible = true;
                        // Twenty-five rounds of two blasts around the car's spot take about 1.25
                        // s; the car is made invincible first so it survives them.
                        for (int i = 0; i < 25; i++)
                        {
                            Wait(25);
                            World.AddExplosion(new Vector3(1027.05f, -244.141f, 43f).Around(5f), (ExplosionType)34, 10f, 5f);
                            Wait(25);
                            World.AddExplosion(new Vector3(1027.05f, -244.141f, 43f).Around(5f), (ExplosionType)34, 10f, 5f);
                        }
                        UI.Notify("5");

                        GTA.Native.Function.Call(GTA.Native.Hash.RENDER_SCRIPT_CAMS, 0, 0, 3000, 1, 0);
                        Cam.IsActive = false;
                        if (Cam != null)
                        {
                            Cam.Destroy();
                        }

                        // Clearing both flags removes the detonate prompt and, with Detonated
                        // still set, hands over to the return-to-factory step below.
                        C4_1Detonated = false;
                        C4_2Detonated = false;
                        PlayerVehicle.PlaceOnGround();
                        UI.Notify("6");

                        DisplayHelpTextThisFrame("~y~ Lester ~w~ : Nice one, head back to the factory");
                    }
                }

            }


            // After the blast, getting within 5 m of FactoryPos finishes the generator mission:
            // HeistStage 5 is saved and the camera, charges, car and blips are removed, and
            // clearing Detonated ends this step.
            if (C4_1Detonated == false && C4_2Detonated == false)
            {
                if (Detonated)
                {

                    if (World.GetDistance(Game.Player.Character.Position, FactoryPos) < 100f)
                    {
                        World.DrawMarker(MarkerType.VerticalCylinder, FactoryPos, Vector3.Zero, Vector3.Zero, new Vector3(6.0f, 6.0f, 2f), Color.Red);
                    }
                    if (World.GetDistance(Game.Player.Character.Position, FactoryPos) < 5f)
                    {
                        DisplayHelpTextThisFrame("~y~ Lester ~w~ : Ok good, the magnetic lock is down! ~y~|| Mission Complete ||~w~");


                        UI.Notify("~y~ Lester ~w~  : Ok good, all we need now is a getawaycar  ~y~|| Mission Complete ||~w~");
                        GotPlans = false;
                        HeistStage = 5;
                        Config.SetValue("UNION_DEPOSITORY", "HeistStage", HeistStage);
                        Config.Save();
                        if (Cam != null)
                        {
                            Cam.Destroy();
                        }
                        if (C4_1 != null)
                        {

                            C4_1.Delete();
                        }
                        if (C4_2 != null)
                        {
                            C4_2.Delete();
                        }

                        if (PlayerVehicle != null)
                        {
                            PlayerVehicle.Delete();
                        }
                        if (C4_1Blip != null)
                        {
                            C4_1Blip.Remove();
                        }

                        if (C4_2Blip != null)
                        {
                            C4_2Blip.Remove();
                        }
                        Detonated = false;
                    }
                }
            }
            // A crate counts as taken when the player comes within 3 m of a point 2 m along the
            // crate's own X axis. Taking it sets wanted level 4 and spawns seven armed hostile
            // peds within 10 m of a fixed point.
            if (Crate_1 != null)
            {
                if (GotC4_1 == false)
                {
                    Vector3 Point1 = Crate_1.GetOffsetInWorldCoords(new Vector3(2f, 0f, 0f));
                    World.DrawMarker(MarkerType.VerticalCylinder, Point1, Vector3.Zero, Vector3.Zero, new Vector3(1.0f, 1.0f, 1f), Color.Red);
                    if (World.GetDistance(Game.Player.Character.Position, Point1) < 3f)
                    {
                        GotC4_1 = true;
                        UI.Notify("~y~ Lester ~w~ : Good! that is that is the C4 we need, grab the rest");
                        Game.Player.WantedLevel = 4;
                        Vector3 gangSpawn = new Vector3(493.129f, -3377.430f, 6.000f);
                        for (int i = 0; i < 7; i++)
                        {
                            Ped GangM = World.CreatePed((PedHash)0x613E626C, gangSpawn.Around(10f));

                            GangM.Weapons.Give(WeaponHash.CarbineRifle, 9999, true, true);
                            Peds.Add(GangM);
                            // The inner loop sets up GangM, not p, once for each non-null entry in
                            // Peds; GangM itself was just added, so the new ped ends up hostile
                            // and fighting the player.
                            foreach (Ped p in Peds)
                            {
                                if (p != null)
                                {
                                    int hash = Function.Call<int>(Hash.GET_HASH_KEY, "HATES_PLAYER");
                                    Function.Call(Hash.SET_PED_RELATIONSHIP_GROUP_HASH, GangM, hash);
                                    Function.Call(Hash.SET_PED_COMBAT_ATTRIBUTES, GangM, 0, 0);
                                    Function.Call(Hash.SET_BLOCKING_OF_NON_TEMPORARY_EVENTS, GangM, true);
                                    GangM.Task.FightAgainst(Game.Player.Character);
                                }
                            }
                            // The 10 ms Wait between spawns holds the script, so all seven take
                            // about 70 ms.
                            Wait(10);
                        }

                    }

                }
            }
            // The second crate follows the same rule and spawns a second group of seven at the
            // same point.
            if (Crate_2 != null)
            {
                if (GotC4_2 == false)
                {
                    Vector3 Point1 = Crate_2.GetOffsetInWorldCoords(new Vector3(2f, 0f, 0f));
                    World.DrawMarker(MarkerType.VerticalCylinder, Point1, Vector3.Zero, Vector3.Zero, new Vector3(1.0f, 1.0f, 1f), Color.Red);
                    if (World.GetDistance(Game.Player.Character.Position, Point1) < 3f)
                    {
                        GotC4_2 = true;
                        UI.Notify("~y~ Lester ~w~ : Good! that is that is the C4 we need, grab the rest");
                        Game.Player.WantedLevel = 4;
                        Vector3 gangSpawn = new Vector3(493.129f, -3377.430f, 6.000f);
                        for (int i = 0; i < 7; i++)
                        {
                            Ped GangM = World.CreatePed((PedHash)0x613E626C, gangSpawn.Around(10f));

                            GangM.Weapons.Give(WeaponHash.CarbineRifle, 9999, true, true);
                            Peds.Add(GangM);
                            foreach (Ped p in Peds)
                            {
                                if (p != null)
                                {
                                    int hash = Function.Call<int>(Hash.GET_HASH_KEY, "HATES_PLAYER");
                                    Function.Call(Hash.SET_PED_RELATIONSHIP_GROUP_HASH, GangM, hash);
                                    Function.Call(Hash.SET_PED_COMBAT_ATTRIBUTES, GangM, 0, 0);
                                    Function.Call(Hash.SET_BLOCKING_OF_NON_TEMPORARY_EVENTS, GangM, true);
                                    GangM.Task.FightAgainst(Game.Player.Character);
                                }
                            }
                            Wait(10);
                        }

                    }

                }
            }
            // With both crates taken, a help line shows once, latched by TriggerUINotify. With no
            // wanted level, reaching 5 m of FactoryPos sets HeistStage 4 and deletes the spawned
            // peds, crates and vehicles, and clearing GotC4_1 and GotC4_2 ends this block.
            if (GotC4_1 == true && GotC4_2 == true)
            {
                if (TriggerUINotify == false)
                {
                    TriggerUINotify = true;
                    DisplayHelpTextThisFrame("~y~ Lester ~w~ : Ok lose the cops and head to the factory ");
                }

                if (Game.Player.WantedLevel == 0)
                {
                    if (World.GetDistance(Game.Player.Character.Position, FactoryPos) < 100f)
                    {
                        World.DrawMarker(MarkerType.VerticalCylinder, FactoryPos, Vector3.Zero, Vector3.Zero, new Vector3(6.0f, 6.0f, 2f), Color.Red);
                    }
                    if (World.GetDistance(Game.Player.Character.Position, FactoryPos) < 5f)
                    {
                        DisplayHelpTextThisFrame("~y~ Lester ~w~ : Ok good, Weve got C4, now we can blow, the lock  ~y~|| Mission Complete ||~w~");


                        UI.Notify("~y~ Lester ~w~  : Ok good, Time to destory the generators for the Vault door  ~y~|| Mission Complete ||~w~");
                        GotPlans = false;
                        HeistStage = 4;
                        Config.SetValue("UNION_DEPOSITORY", "HeistStage", HeistStage);
                        Config.Save();
                        foreach (Ped p in Peds)
                        {
                            if (p != null)
                            {
                                p.Delete();
                            }

                        }
                        if (Crate_1 != null)
                        {

                            Crate_1.Delete();
                        }
                        if (Crate_2 != null)
                        {
                            Crate_2.Delete();
                        }

                        foreach (Vehicle v in Veh)
                        {
                            if (v != null)
                            {
                                v.Delete();
                            }

                        }

                        GotC4_1 = false;
                        GotC4_2 = false;
                    }
                }
                else
                {
                    DisplayHelpTextThisFrame("~y~ Lester ~w~ : Lose the cops!");
                }
            }
            // While the plans vehicle exists it is locked for the player on every call; the steps
            // below handle taking the plans from behind it, its crew fighting back and its
            // destruction.
            if (ExBankPedVehicle != null)
            {
                ExBankPedVehicle.LockStatus = VehicleLockStatus.LockedForPlayer;

                // With the plans taken and within 100 m of FactoryPos, no wanted level plus 5 m of
                // the factory saves HeistStage 3 and removes the peds and the vehicle, while any
                // wanted level only brings the lose-the-cops prompt.
                if (GotPlans == true)
                {
                    if (World.GetDistance(Game.Player.Character.Position, FactoryPos) < 100f)
                    {
                        if (Game.Player.WantedLevel == 0)
                        {
                            if (World.GetDistance(Game.Player.Character.Position, FactoryPos) < 100f)
                            {
                                World.DrawMarker(MarkerType.VerticalCylinder, FactoryPos, Vector3.Zero, Vector3.Zero, new Vector3(6.0f, 6.0f, 2f), Color.Red);
                            }
                            if (World.GetDistance(Game.Player.Character.Position, FactoryPos) < 5f)
                            {
                                DisplayHelpTextThisFrame("~y~ Lester ~w~ : Ok good, We have got the plans for the Vault  ~y~|| Mission Complete ||~w~");


                                UI.Notify("~y~ Lester ~w~  : Ok good, ill start ananlysising these and see what we need next  ~y~|| Mission Complete ||~w~");
                                GotPlans = false;
                                HeistStage = 3;
                                Config.SetValue("UNION_DEPOSITORY", "HeistStage", HeistStage);
                                Config.Save();
                                foreach (Ped p in Peds)
                                {
                                    if (p != null)
                                    {
                                        p.Delete();
                                    }

                                }
                                if (ExBankPedVehicle != null)
                                {
                                    ExBankPedVehicle.Delete();
                                    ExBankPedVehicle = null;
                                }
                            }
                        }
                        else
                        {
                            DisplayHelpTextThisFrame("~y~ Lester ~w~ : Lose the cops!");
                        }
                    }

                }


                // The branch above can delete the vehicle and clear the reference, so IsAlive is
                // read only while the reference is set.
                if (ExBankPedVehicle != null && ExBankPedVehicle.IsAlive)
                {
                    // The plans can be taken only while the vehicle is stopped or below speed 5. A
                    // marker appears 5 m behind it and 1 m lower, and stepping within 3 m of that
                    // point sets GotPlans and wanted level 3.
                    if (ExBankPedVehicle.IsStopped || ExBankPedVehicle.Speed < 5f)
                    {
                        if (GotPlans == false)
                        {
                            if (World.GetDistance(Game.Player.Character.Position, ExBankPedVehicle.Position) < 10f)
                            {
                                Vector3 Point1 = ExBankPedVehicle.GetOffsetInWorldCoords(new Vector3(0f, -5f, -1f));
                                World.DrawMarker(MarkerType.VerticalCylinder, Point1, Vector3.Zero, Vector3.Zero, new Vector3(1.0f, 1.0f, 1f), Color.Red);
                                if (World.GetDistance(Game.Player.Character.Position, Point1) < 3f)
                                {
                                    GotPlans = true;
                                    UI.Notify("~y~ Lester ~w~ : Good! Those are the plans we need! return to the factory");
                                    Game.Player.WantedLevel = 3;
                                }
                            }
                        }
                    }

                    // Within 100 m the occupants attack unless the player is seated in the
                    // vehicle; the driver joins only once GotPlans is set, while passengers in the
                    // other three seats attack at any time.
                    if (World.GetDistance(Game.Player.Character.Position, ExBankPedVehicle.Position) < 100f)
                    {
                        if (ExBankPedVehicle.GetPedOnSeat(VehicleSeat.Any) != Game.Player.Character)
                        {
                            if (GotPlans == true)
                                if (ExBankPedVehicle.GetPedOnSeat(VehicleSeat.Driver) != null)
                                    ExBankPedVehicle.GetPedOnSeat(VehicleSeat.Driver).Task.FightAgainst(Game.Player.Character);
                            if (ExBankPedVehicle.GetPedOnSeat(VehicleSeat.Passenger) != null)
                                ExBankPedVehicle.GetPedOnSeat(VehicleSeat.Passenger).Task.FightAgainst(Game.Player.Character);
                            if (ExBankPedVehicle.GetPedOnSeat(VehicleSeat.LeftRear) != null)
                                ExBankPedVehicle.GetPedOnSeat(VehicleSeat.LeftRear).Task.FightAgainst(Game.Player.Character);
                            if (ExBankPedVehicle.GetPedOnSeat(VehicleSeat.RightRear) != null)
                                ExBankPedVehicle.GetPedOnSeat(VehicleSeat.RightRear).Task.FightAgainst(Game.Player.Character);
                        }

                    }
                }

                // If the vehicle is destroyed before the plans are taken, the attempt ends:
                // spawned peds and the wreck are deleted and the reference is cleared, so this
                // whole block stops running.
                if (ExBankPedVehicle != null && !ExBankPedVehicle.IsAlive)
                {
                    if (GotPlans == false)
                    {
                        UI.Notify("~y~ Lester ~w~ : We needed those plans!");
                        GotPlans = false;
                        foreach (Ped p in Peds)
                        {
                            if (p != null)
                            {
                                p.Delete();
                            }

                        }
                        if (ExBankPedVehicle != null)
                        {
                            ExBankPedVehicle.Delete();
                            ExBankPedVehicle = null;
                        }
                    }
                }

            }

            // Back at the factory after scouting, the player picks the entrance; the 6 m marker
            // shows from 100 m and the choice runs at 5 m.
            if (headingbacktofactory)
            {


                if (World.GetDistance(Game.Player.Character.Position, FactoryPos) < 100f)
                {
                    World.DrawMarker(MarkerType.VerticalCylinder, FactoryPos, Vector3.Zero, Vector3.Zero, new Vector3(6.0f, 6.0f, 2f), Color.Red);
                }
                if (World.GetDistance(Game.Player.Character.Position, FactoryPos) < 5f)
                {
                    DisplayHelpTextThisFrame("~y~ Lester ~w~ : Ok choose and Enterance, ether enter 1 for Side, or 2 for Back");
                    Wait(2000);
                    if (Lester != null)
                    {
                        // Lester is deleted here, so the follow logic at the top skips him only if
                        // this method sets him to null; his field still points at the deleted ped.
                        Lester.Delete();
                    }
                    try
                    {
                        // The input box takes one character; 1 gives the side entrance and 2 the
                        // back. Any other number, or text that int.Parse rejects, falls back to
                        // the side entrance with ENT_Used 1, and the choice is written under
                        // UNION_DEPOSITORY and saved after the pause below.
                        string answer = GTA.Game.GetUserInput(WindowTitle.EnterMessage20, 1);
                        int UseEntrance = int.Parse(answer);

                        if (UseEntrance == 1)
                        {
                            ENT_Used = 1;
                            Config.SetValue("UNION_DEPOSITORY", "ENT_Used", ENT_Used);
                            DisplayHelpTextThisFrame("~y~ Lester ~w~ : Ok you have choosen the Side Enterance");
                        }
                        else if (UseEntrance == 2)
                        {
                            ENT_Used = 2;
                            Config.SetValue("UNION_DEPOSITORY", "ENT_Used", ENT_Used);
                            DisplayHelpTextThisFrame("~y~ Lester ~w~ : Ok you have choosen the Back Enterance");
                        }
                        else
                        {
                            ENT_Used = 1;
                            Config.SetValue("UNION_DEPOSITORY", "ENT_Used", ENT_Used);
                            DisplayHelpTextThisFrame("~y~ Lester ~w~ : Ok you have choosen the Side Enterance");
                        }

                    }
                    catch (Exception)
                    {
                        ENT_Used = 1;
                        Config.SetValue("UNION_DEPOSITORY", "ENT_Used", ENT_Used);
                        DisplayHelpTextThisFrame("~y~ Lester ~w~ : Ok you have choosen the Side Enterance");
                    }

                    Wait(2000);
                    Config.Save();
                    DisplayHelpTextThisFrame("~y~ Lester ~w~ : Ok i'll start figureing out what we need for this Heist");
                    Wait(2000);
                    DisplayHelpTextThisFrame("~y~ Lester ~w~ : We can start planning out the heist  ~y~|| Mission Complete ||~w~");
                    headingbacktofactory = false;
                    // HeistStage 2 is saved and headingbacktofactory is cleared, so the entrance
                    // choice runs once.
                    HeistStage = 2;
                    Config.SetValue("UNION_DEPOSITORY", "HeistStage", HeistStage);
                    Config.Save();
                }
            }
            // The scouting run moves BankMarker through three entrances: each time the player is
            // within 5 m with triggerPatrol set, FirstStage goes up and the blip and BankMarker
            // move to the next entrance. The four checks are separate and in order, but each moves
            // BankMarker away, so one call normally advances a single stage.
            if (World.GetDistance(Game.Player.Character.Position, BankMarker) < 5f)
            {


                if (triggerPatrol)
                {
                    if (FirstStage == 0)
                    {
                        DisplayHelpTextThisFrame("~y~ Lester ~w~ : Ok looks like it is a Large hit, im gessing the cops, will be all over us,");
                        Wait(3000);
                        DisplayHelpTextThisFrame("~y~ Lester ~w~ : Ok, the front enterance is not the best, take a look at the lower enterance");
                        Wait(3000);
                        //LookForSpot
                        Bank.Position = Ent_FrontDown;
                        // BankMarker must move with the blip, because the distance checks
                        // here and in the vault stage use it, not the blip.
                        BankMarker = Ent_FrontDown;
                        Bank.ShowRoute = true;
                        FirstStage++;
                    }
                }
            }

            // Stage 1 moves the blip from the lower entrance to the side entrance and turns the
            // route on again.
            if (World.GetDistance(Game.Player.Character.Position, BankMarker) < 5f)
            {


                if (triggerPatrol)
                {
                    if (FirstStage == 1)
                    {
                        DisplayHelpTextThisFrame("~y~ Lester ~w~ : Hmm ok, looks like we can do better than this Enterance");
                        Wait(3000);
                        DisplayHelpTextThisFrame("~y~ Lester ~w~ : Ok, once again, go take a look at the next enterance, the Side enterance");
                        Wait(3000);
                        //LookForSpot
                        Bank.Position = Ent_Side;
                        BankMarker = Ent_Side;
                        Bank.ShowRoute = true;
                        FirstStage++;
                    }
                }
            }

            // Stage 2 moves the blip from the side entrance to the back entrance.
            if (World.GetDistance(Game.Player.Character.Position, BankMarker) < 5f)
            {


                if (triggerPatrol)
                {
                    if (FirstStage == 2)
                    {
                        DisplayHelpTextThisFrame("~y~ Lester ~w~ : Ok now we are getting somewhere, this looks like a possible enterance");
                        Wait(3000);
                        DisplayHelpTextThisFrame("~y~ Lester ~w~ : Ok, once again, go take a look at the next enterance, the Back enterance");
                        Wait(3000);
                        //LookForSpot
                        Bank.Position = Ent_Back;
                        BankMarker = Ent_Back;
                        Bank.ShowRoute = true;
                        FirstStage++;
                    }
                }
            }

            // Stage 3 ends the run at the back entrance: the route is hidden, triggerPatrol is
            // cleared, FirstStage returns to 0 and headingbacktofactory starts the entrance
            // choice.
            if (World.GetDistance(Game.Player.Character.Position, BankMarker) < 5f)
            {


                if (triggerPatrol)
                {
                    if (FirstStage == 3)
                    {
                        DisplayHelpTextThisFrame("~y~ Lester ~w~ : Hmm ok Very possible, fast exit out onto the highway would be nice");
                        Wait(3000);
                        DisplayHelpTextThisFrame("~y~ Lester ~w~ : Ok, head back to the factory and you can choose an enterance to use");
                        Wait(3000);
                        Bank.Position = Ent_Back;
                        BankMarker = Ent_Back;
                        Bank.ShowRoute = false;
                        headingbacktofactory = true;
                        triggerPatrol = false;
                        FirstStage = 0;
                    }
                }
            }

            // While scouting, the current entrance gets a 6 m red marker once the player is within
            // 100 m of BankMarker.
            if (triggerPatrol)
            {
                if (World.GetDistance(Game.Player.Character.Position, BankMarker) < 100f)
                {
                    World.DrawMarker(MarkerType.VerticalCylinder, BankMarker, Vector3.Zero, Vector3.Zero, new Vector3(6.0f, 6.0f, 2f), Color.Red);
                }
            }
        }
    }
}
