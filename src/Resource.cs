using _Microsoft.Android.Resource.Designer;
using Android.Content;
using Android.Content.Res;
#if ANDROID
using Android.Views;
#endif
namespace PirateTreasure
{
    public class Resource : ResourceConstant
    {
    }
}
