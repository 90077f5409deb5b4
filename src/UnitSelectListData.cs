/// <summary>
/// Holds the UserUnit shown by one unit select list entry. Init and the UnitData setter both
/// replace it.
/// </summary>
public class UnitSelectListData
{
    private UserUnit UserUnitData;

    internal UserUnit UnitData
    {
        get
        {
            return UserUnitData;
        }
        set
        {
            UserUnitData = value;
        }
    }

    internal void Init(UserUnit userUnit)
    {
        UserUnitData = userUnit;
    }
}
