/// <summary>
/// Base class of all buffs.
/// </summary>
public abstract class Buff : PropEffect
{
}
