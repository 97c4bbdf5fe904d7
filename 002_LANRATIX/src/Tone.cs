// The kind of sound a Pod task presents
public enum Tone
{
    Noise
}
