/// <summary>
/// Choices of music track; None is the default value, 0.
/// </summary>
public enum Music { None, Farm, Castle, Ice, Hell }
