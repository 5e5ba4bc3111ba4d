// Stand-ins for outside services that are not rebuilt here: the AdMob rewarded video and banner, the
// Amplitude analytics client and the easing functions of a standard-assets package. Each does plainly what
// the game asks of it.
using System.Collections.Generic;
using System.Linq;
using UniRx;

namespace GoogleMobileAds.Api
{
    public static class MobileAds
    {
        public static void Initialize(string appId)
        {
        }
    }

    public class AdRequest
    {
        public class Builder
        {
            public AdRequest Build()
            {
                return new AdRequest();
            }
        }
    }

    public class AdFailedToLoadEventArgs : EventArgs
    {
        public string Message { get; set; }
    }

    // A load succeeds on the next frame, unless a test has asked for failures; Show plays a loaded
    // video's events through to its close.
    public class RewardBasedVideoAd
    {
        public static RewardBasedVideoAd Instance = new RewardBasedVideoAd();

        public event EventHandler<EventArgs> OnAdLoaded, OnAdOpening, OnAdStarted, OnAdRewarded, OnAdClosed, OnAdLeavingApplication, OnAdCompleted;
        public event EventHandler<AdFailedToLoadEventArgs> OnAdFailedToLoad;

        public int FailuresToCome;
        public readonly List<string> Requests = new List<string>();
        bool loaded;

        public bool IsLoaded()
        {
            return loaded;
        }

        public void LoadAd(AdRequest request, string adUnitId)
        {
            Requests.Add(adUnitId);
            AdNetwork.Answer(() => FailuresToCome-- > 0, () =>
            {
                loaded = true;
                OnAdLoaded?.Invoke(this, EventArgs.Empty);
            }, failure => OnAdFailedToLoad?.Invoke(this, failure));
        }

        public void Show()
        {
            if (!loaded) return;
            loaded = false;
            new[] { OnAdOpening, OnAdStarted, OnAdRewarded, OnAdCompleted, OnAdClosed }.ToList()
                .ForEach(handler => handler?.Invoke(this, EventArgs.Empty));
        }
    }

    public enum AdPosition
    {
        Bottom
    }

    public class AdSize
    {
        public static readonly AdSize Banner = new AdSize();
    }

    // A banner at a position: a load succeeds on the next frame, unless a test has asked for
    // failures; Show and Hide keep whether it is visible.
    public class BannerView
    {
        public static int FailuresToCome;
        public static readonly List<BannerView> Made = new List<BannerView>();

        public event EventHandler<EventArgs> OnAdLoaded;
        public event EventHandler<AdFailedToLoadEventArgs> OnAdFailedToLoad;

        public readonly AdPosition Position;
        public bool Visible { get; private set; }

        public BannerView(string adUnitId, AdSize adSize, AdPosition position)
        {
            Position = position;
            Made.Add(this);
        }

        public void LoadAd(AdRequest request)
        {
            AdNetwork.Answer(() => FailuresToCome-- > 0, () => OnAdLoaded?.Invoke(this, EventArgs.Empty), failure => OnAdFailedToLoad?.Invoke(this, failure));
        }

        public void Show()
        {
            Visible = true;
        }

        public void Hide()
        {
            Visible = false;
        }

        public void Destroy()
        {
            Visible = false;
        }
    }

    // An ad request is answered on the next frame: a failure while the count a test set lasts, else a fill.
    static class AdNetwork
    {
        public static void Answer(Func<bool> fails, Action filled, Action<AdFailedToLoadEventArgs> failed)
        {
            Observable.NextFrame().Subscribe(_ =>
            {
                if (fails()) failed(new AdFailedToLoadEventArgs { Message = "No fill" });
                else filled();
            });
        }
    }
}

namespace Standard_Assets.Assets.Package
{
    public static class Easings
    {
        public static float Linear(float t)
        {
            return t;
        }

        public static float SineOut(float t)
        {
            return (float) Math.Sin(t * Math.PI / 2);
        }
    }
}

// Keeps what it is sent and prints each event when logging is on.
public class Amplitude
{
    public static readonly Amplitude Instance = new Amplitude();

    public bool logging;
    public Dictionary<string, object> userProperties = new Dictionary<string, object>();
    public readonly List<KeyValuePair<string, Dictionary<string, object>>> events = new List<KeyValuePair<string, Dictionary<string, object>>>();

    public void init(string key)
    {
    }

    public void trackSessionEvents(bool track)
    {
    }

    public void setUserProperties(Dictionary<string, object> properties)
    {
        userProperties = new Dictionary<string, object>(properties);
    }

    public void logEvent(string name, Dictionary<string, object> properties)
    {
        events.Add(new KeyValuePair<string, Dictionary<string, object>>(name, properties));
        if (!logging) return;
        Console.WriteLine("Amplitude " + name + " " + string.Join(", ", properties.Concat(userProperties).Select(p => p.Key + "=" + p.Value)));
    }
}
