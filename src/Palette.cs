/// <summary>
/// The colour sets a part can be painted from.
/// </summary>
public enum Palette
{
    CMK = 0,
}
