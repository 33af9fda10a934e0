/// <summary>
/// The ghost hammer's gun: GhostHammer.SetupMortar finds it by this type and moves it onto the
/// mortar mount before the mortar replaces it.
/// </summary>
public class WeaponRenderGhostHammer : WeaponRender
{
}
