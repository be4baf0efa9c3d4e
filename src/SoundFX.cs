// The game's sound switch: crumbs play nothing while it is off.
public static class SoundFX {
	public static bool on = true;
}
