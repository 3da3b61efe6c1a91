// Stand-in for the script hook's GTA.Native: Function.Call and the native hashes the scripts name.
// Most natives have no effect here and answer the default; those whose answer decides whether play
// goes on (loading, request and sound checks) answer so that it does, and the three help-text
// natives print the help text.
using System;
using GTA.Math;

namespace GTA.Native
{
    public enum Hash : ulong
    {
        // The help text: format, add the string, display. Each has the spellings the scripts use.
        _SET_TEXT_COMPONENT_FORMAT = 0x8509B634FBE7DA11, BEGIN_TEXT_COMMAND_DISPLAY_HELP = 0x8509B634FBE7DA11, _0x8509B634FBE7DA11 = 0x8509B634FBE7DA11,
        ADD_TEXT_COMPONENT_SUBSTRING_PLAYER_NAME = 0x6C188BE134E074AA, _ADD_TEXT_COMPONENT_SUBSTRING_PLAYER_NAME = 0x6C188BE134E074AA,
        _DISPLAY_HELP_TEXT_FROM_STRING_LABEL = 0x238FFE5C7B0498A6, DISPLAY_HELP_TEXT_FROM_STRING_LABEL = 0x238FFE5C7B0498A6,
        END_TEXT_COMMAND_DISPLAY_HELP = 0x238FFE5C7B0498A6, _0x238FFE5C7B0498A6 = 0x238FFE5C7B0498A6,
        _STOP_SOUND = 1, STOP_SOUND = 1,
        DOES_PARTICLE_FX_LOOPED_EXIST = 2, DRAW_SCALEFORM_MOVIE_FULLSCREEN, GET_HASH_KEY, GET_SOUND_ID, HAS_ANIM_DICT_LOADED,
        HAS_SCALEFORM_MOVIE_LOADED, HAS_SOUND_FINISHED, IS_ENTITY_PLAYING_ANIM, PLAY_SOUND_FROM_COORD, PLAY_SOUND_FROM_ENTITY,
        PLAY_SOUND_FRONTEND, RELEASE_SOUND_ID, REMOVE_IPL, REMOVE_PARTICLE_FX, RENDER_SCRIPT_CAMS, REQUEST_ANIM_SET,
        REQUEST_CLIP_SET, REQUEST_IPL, REQUEST_SCALEFORM_MOVIE, SET_BLOCKING_OF_NON_TEMPORARY_EVENTS,
        SET_PARTICLE_FX_LOOPED_EVOLUTION, SET_PED_AS_GROUP_MEMBER, SET_PED_COMBAT_ABILITY, SET_PED_COMBAT_ATTRIBUTES,
        SET_PED_COMPONENT_VARIATION, SET_PED_KEEP_TASK, SET_PED_MOVEMENT_CLIPSET, SET_PED_PROP_INDEX,
        SET_PED_RELATIONSHIP_GROUP_HASH, SET_PED_STRAFE_CLIPSET, SET_PED_USING_ACTION_MODE, SET_WEAPON_ANIMATION_OVERRIDE,
        TASK_PLAY_ANIM, _CALL_SCALEFORM_MOVIE_FUNCTION_FLOAT_PARAMS, _SET_PTFX_ASSET_NEXT_CALL,
    }

    public enum PedHash : long
    {
        Franklin = 1, FreemodeMale01, LesterCrest, Michael, Robber01SMY, Security01SMM, Swat01SMY, Trevor,
    }

    public enum VehicleHash
    {
        Barracks = 1, Bodhi2, Buffalo2, Crusader, Insurgent2, Kuruma2, Police, Police3, Police4, Riot, Stockade, Tailgater, Valkyrie,
    }

    public enum WeaponHash
    {
        APPistol = 1, AssaultRifle, BullpupShotgun, CarbineRifle, CarbineRifleMk2, CombatMG, CombatMGMk2, MiniSMG, Pistol, SMG, SpecialCarbine, Unarmed,
    }

    public class InputArgument
    {
        public readonly object Value;
        public InputArgument(object value) { Value = value; }
        public InputArgument(int value) { Value = value; }
        public static implicit operator InputArgument(int v) => new InputArgument(v);
        public static implicit operator InputArgument(float v) => new InputArgument(v);
        public static implicit operator InputArgument(bool v) => new InputArgument(v);
        public static implicit operator InputArgument(string v) => new InputArgument(v);
        public static implicit operator InputArgument(Entity v) => new InputArgument(v);
        public static implicit operator InputArgument(PedGroup v) => new InputArgument(v);
    }

    public static class Function
    {
        static int lastId;
        static string helpText;

        public static void Call(Hash hash, params InputArgument[] args) => Call<object>(hash, args);

        public static T Call<T>(Hash hash, params InputArgument[] args)
        {
            switch (hash)
            {
                case Hash.ADD_TEXT_COMPONENT_SUBSTRING_PLAYER_NAME:
                    helpText = args[0].Value as string;
                    break;
                case Hash.END_TEXT_COMMAND_DISPLAY_HELP:
                    UI.Help(helpText);
                    break;
                case Hash.IS_ENTITY_PLAYING_ANIM:
                    // True only when the ped's current task text is "PlayAnimation " plus the
                    // animation name; the game's native also checks the dictionary in args[1],
                    // which is ignored here.
                    return (T)(object)(((Ped)args[0].Value).Task.Current == "PlayAnimation " + args[2].Value);
                case Hash.GET_HASH_KEY:
                    return (T)(object)new Model((string)args[0].Value).Hash;
            }
            if (typeof(T) == typeof(bool))
                return (T)(object)true; // loaded, requested, finished, exists
            if (typeof(T) == typeof(int))
                return (T)(object)++lastId; // a fresh sound, particle or movie id
            if (typeof(T) == typeof(string))
                return (T)(object)"";
            // Any other return type, such as float or Vector3, comes back as its default, zero,
            // where the game would give a real value.
            return default(T);
        }
    }
}
