/// <summary>
/// Achievement ids; the name is both the profile's id and the localization key.
/// </summary>
public enum Achievements
{
    ASSEMBLE_PUZZLE
}
