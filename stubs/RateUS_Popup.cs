// Stand-in for the store's rate-us prompt: prints that it was asked.
public class RateUS_Popup {

	public static RateUS_Popup instance = new RateUS_Popup () ;

	public void CheckRateUS () { System.Console.WriteLine ("rate us: asked") ; }
}
