// Stand-in for MasterAudio, a third-party audio asset: it holds the two levels that CarSelection sets.
public static class MasterAudio {
	public static float PlaylistMasterVolume;
	public static float MasterVolumeLevel;
}
