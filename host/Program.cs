// The start: what the engine and the scene would do. The scenes come with the next step; for now it only starts.
namespace Host
{
    public static class Program
    {
        public static int Main(string[] args)
        {
            return 0;
        }
    }
}
