/// <summary>
/// Camera treatment of an attack; passed as an int by powers that fire projectiles.
/// </summary>
public enum AttackZoomType
{
	Basic
}
