// Camera treatment of an attack; passed as an int by powers that fire projectiles.
public enum AttackZoomType
{
	Basic
}
