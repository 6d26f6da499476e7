// Read from the "Type" and "Style" numbers of the mission files; the code names none of their values.
public enum MissionType
{
}

/// <summary>
/// Has no named values, so any number from a mission file casts into it.
/// </summary>
public enum MissionStyle
{
}
