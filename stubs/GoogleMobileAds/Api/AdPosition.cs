namespace GoogleMobileAds.Api
{
    // The position on the screen where a banner ad will be placed.
    public enum AdPosition
    {
        // Banner will be placed at the top of the screen.
        Top = 0,

        // Banner will be placed at the bottom of the screen.
        Bottom = 1,

        // Banner will be placed at the top left of the screen.
        TopLeft = 2,

        // Banner will be placed at the top right of the screen.
        TopRight = 3,

        // Banner will be placed at the bottom left of the screen.
        BottomLeft = 4,

        // Banner will be placed at the bottom right of the screen.
        BottomRight = 5,

        // Banner will be placed at the middle of the screen.
        Center = 6
    }
}
