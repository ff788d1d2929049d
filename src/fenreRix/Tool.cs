namespace fenreRix
{
    public static class Tool
    {
        public static System.Random LRandom = new System.Random();
    }
}
