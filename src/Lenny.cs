/// <summary>
/// The attack of the boss in levels 9 and 11: it throws as EnemyProjectile does.
/// </summary>
public class Lenny : EnemyProjectile
{
}
