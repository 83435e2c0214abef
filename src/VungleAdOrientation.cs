/// <summary>
/// Two orientation choices with implicit values 0 and 1, so AutoRotate is the default.
/// </summary>
public enum VungleAdOrientation
{
    AutoRotate,
    MatchVideo
}
