/// <summary>
/// Lists UNSPECIFIED, the zero default, then rotations R0, R90, R180, R270.
/// </summary>
public enum XRTextureRotation { UNSPECIFIED, R0, R90, R180, R270 };
