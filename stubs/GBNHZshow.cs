// Stand-in for the game's ad placements: ad services aren't rebuilt, so Show shows no ad and only prints
// the placement's name.
public class GBNHZshow {
	public static GBNHZshow Instance = new GBNHZshow ();

	public void Show (string placement) {
		System.Console.WriteLine ("ad placement: " + placement);
	}
}
