namespace Common
{
    // Windows message numbers the program handles
    public static class Windows
    {
        public const int WM_DEVICECHANGE = 0x0219;
    }
}
