/*
 * Maps an EaseTypes value to a new IEaseable on every call, so callers that select each frame get
 * a fresh object each time; any unmatched value falls back to Linear.
 */
using UnityEngine;

public static class SelectEase
{
    /// <summary>
    /// Unity serializes enum fields by number, so reordering or inserting names here changes the
    /// curve picked by existing saved selections.
    /// </summary>
    public enum EaseTypes
    {
        Linear,
        ExpoIn,
        ExpoOut,
        BounceOut,
        BounceIn,
        Hermite,
        Sinerp,
        Coserp,
        Bounce
    }

    public static IEaseable Select(EaseTypes _easeSelection)
    {
        switch (_easeSelection)
        {
            case EaseTypes.Linear:
                return new Linear();
            case EaseTypes.ExpoIn:
                return new ExpoIn();
            case EaseTypes.ExpoOut:
                return new ExpoOut();
            case EaseTypes.BounceIn:
                return new BounceIn();
            case EaseTypes.BounceOut:
                return new BounceOut();
            case EaseTypes.Hermite:
                return new Hermite();
            case EaseTypes.Sinerp:
                return new Sinerp();
            case EaseTypes.Coserp:
                return new Coserp();
            case EaseTypes.Bounce:
                return new Bounce();
            default:
                return new Linear();
        }
    }
}
