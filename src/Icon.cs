/*
 * Places a yellow, short-range map blip at a fixed world point when the script is constructed, and
 * removes it when the script is disposed.
 */
using GTA;
using GTA.Native;
using GTA.Math;
using NativeUI;

class Icon : Script {
    public Blip HeistBlip;

    public Vector3 MenuMarker = new Vector3(708.0f, -960.0f, 29.0f);

    public Icon() {
        HeistBlip = World.CreateBlip(MenuMarker);
        HeistBlip.Sprite = (BlipSprite)363;
        HeistBlip.Name = "The Payday Heists";
        HeistBlip.IsShortRange = true;
        HeistBlip.Color = BlipColor.Yellow;
    }

    protected override void Dispose(bool disposing) {
        // The blip is removed only when disposing is true, not on the finalizer path.
        if (disposing) {
            if (HeistBlip != null) {
                HeistBlip.Remove();
            }
        }
    }
}
