/// <summary>
/// None plus Tap, which the example's SoundAssets map to a clip.
/// </summary>
public enum Sound
{
    None,
    Tap
}
