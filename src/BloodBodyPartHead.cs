/// <summary>
/// The bleeding where the head was severed.
/// </summary>
public class BloodBodyPartHead : BloodBodyPart
{
}
