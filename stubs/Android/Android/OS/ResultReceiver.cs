// Stand-in of Android for this project: android.os.ResultReceiver, where a command's result goes.
namespace Android.OS
{
    public class ResultReceiver : Java.Lang.Object
    {
        public ResultReceiver(Handler handler)
        {
        }

        protected virtual void OnReceiveResult(int resultCode, Bundle resultData)
        {
        }

        public void Send(int resultCode, Bundle resultData) => OnReceiveResult(resultCode, resultData);
    }
}
