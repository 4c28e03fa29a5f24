/// <summary>
/// Base class of all debuffs.
/// </summary>
public abstract class Debuff : PropEffect
{
}
