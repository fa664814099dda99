// Plays the Unity host's part.
public static class Program
{
    public static void Main()
    {
    }
}
