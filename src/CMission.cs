/// <summary>
/// One level goal: collect or capture _amountToCollect of _type in a single run.
/// </summary>
[System.Serializable]
public class CMission
{
    public enum Type
    {
        HORSHOES,
        PAWNS,
        BISHOPS,
        ROOKS,
        KINGS,
        QUEENS,
        CRACKS
    }

    public Type _type;
    public int _amountToCollect;
}
