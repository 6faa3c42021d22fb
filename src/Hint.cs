/// <summary>
/// Hint step ids by name; each value is the step's index in HintWithAssets.stepsDone.
/// </summary>
public static class Hint
{
    public static class STEP_IDS
    {
        public const int STEP_4 = 4;
        public const int STEP_5 = 5;
        public const int STEP_6 = 6;
        public const int STEP_7 = 7;
    }
}
