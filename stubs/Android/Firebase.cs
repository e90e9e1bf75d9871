// Stands in for the Firebase Android binding (Firebase, not served): InitializeApp gives the default app; there
// is no Firebase service on this device.
namespace Firebase
{
    public class FirebaseApp : Java.Lang.Object
    {
        static FirebaseApp? _instance;

        FirebaseApp() { }

        public static FirebaseApp InitializeApp(Android.Content.Context? context) => _instance ??= new FirebaseApp();
    }
}
