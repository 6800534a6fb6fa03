// Stand-in for the renderer's lightmap data, which isn't here: RestoreAll only prints that it was called.
public static class LightmapParams {
	public static void RestoreAll (bool first, bool second) {
		System.Console.WriteLine ("LightmapParams.RestoreAll (" + first + ", " + second + ")");
	}
}
