// Stand-in for Firebase's FirebaseApp and DependencyStatus (SDK not available here): the dependencies are always available.
using System.Threading.Tasks;

namespace Firebase
{
    public enum DependencyStatus
    {
        Available
    }

    public static class FirebaseApp
    {
        // Already complete. A ContinueWith on it still runs on the thread pool, as with the real SDK.
        public static Task<DependencyStatus> CheckAndFixDependenciesAsync()
        {
            return Task.FromResult(DependencyStatus.Available);
        }
    }
}
