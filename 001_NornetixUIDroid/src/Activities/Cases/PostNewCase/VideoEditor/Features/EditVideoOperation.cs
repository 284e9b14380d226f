namespace Nornetix.UI.Droid.Activities.Cases.PostNewCase.VideoEditor.Features
{
    /// <summary>
    /// The video file an edit reads and the file it writes.
    /// </summary>
    public class EditVideoOperation
    {
        public EditVideoOperation(string input, string output)
        {
            Input = input;
            Output = output;
        }

        public string Input { get; }

        public string Output { get; }
    }
}
