    // from http://developer.apple.com/library/ios/#documentation/iPhone/Reference/UIViewController_Class/UIViewController/UIViewController.html#//apple_ref/c/econst/UIInterfaceOrientationPortrait
    public enum UIInterfaceOrientation : int {
        /// <summary>
        /// Explicit values start at 1, so the enum's default value of 0 matches no member.
        /// </summary>
        Portrait = 1,
        PortraitUpsideDown = 2,
        /// <summary>
        /// LandscapeLeft is 4 and LandscapeRight is 3, so the numeric values do not follow
        /// declaration order.
        /// </summary>
        LandscapeLeft = 4,
        LandscapeRight = 3,
    }
