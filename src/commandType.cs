/// <summary>
/// Lists eight command values; declaration order numbers them from A as zero to Up as seven.
/// </summary>
public enum commandType
{
    A, B, X, Y, Down, Right, Left, Up
}
