/// <summary>
/// A UITransition subclass that adds nothing; the controller shows and hides it.
/// </summary>
public class TapToContinue : UITransition
{

}
