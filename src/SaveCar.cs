using GTA;

namespace ThePayday
{
    /// <summary>
    /// Keeps the getaway car the player delivers in its own ini file beside Payday.ini: its model
    /// name and colours, so a heist can spawn the same car again for the robbery.
    /// </summary>
    public class SaveCar
    {
        private ScriptSettings Config;

        /// <summary>The saved model name, for World.CreateVehicle; null when nothing is saved.</summary>
        public string VehicleName;

        public void LoadIniFile(string iniName)
        {
            Config = ScriptSettings.Load(iniName);
            VehicleName = Config.GetValue<string>("GETAWAY_CAR", "VehicleName", null);
        }

        /// <summary>Writes the player's current vehicle into the loaded file and saves it.</summary>
        public void Save()
        {
            Vehicle car = Game.Player.Character.CurrentVehicle;
            VehicleName = car.DisplayName;
            Config.SetValue("GETAWAY_CAR", "VehicleName", VehicleName);
            Config.SetValue("GETAWAY_CAR", "PrimaryColor", (int)car.PrimaryColor);
            Config.SetValue("GETAWAY_CAR", "SecondaryColor", (int)car.SecondaryColor);
            Config.Save();
        }

        /// <summary>Applies the saved settings to the car spawned from VehicleName.</summary>
        public void Load(Vehicle car)
        {
            car.PrimaryColor = (VehicleColor)Config.GetValue<int>("GETAWAY_CAR", "PrimaryColor", (int)car.PrimaryColor);
            car.SecondaryColor = (VehicleColor)Config.GetValue<int>("GETAWAY_CAR", "SecondaryColor", (int)car.SecondaryColor);
        }
    }
}
