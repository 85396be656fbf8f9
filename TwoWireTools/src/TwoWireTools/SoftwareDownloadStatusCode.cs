namespace TwoWireTools
{
    /// <summary>
    /// Software download feedback codes are reported to the calling thread via the application download hook function,
    /// which must be implemented in calling thread.
    /// 
    /// </summary>
    public enum SoftwareDownloadStatusCode
    {
        DOWNLOAD_STEPS = 0,           // normal feedback message - data content is number of download steps
        DOWNLOAD_STEP_FINISHED = 1,   // normal feedback message - data content is the finished step
        PENDING_TASK = 2,             // normal feedback message - data content names the current task
        PROGRESS_OF_PENDING_TASK = 3, // normal feedback message - data content is the progress in % of a long running sub task
        DOWNLOAD_FINISHED = 4,        // normal feedback message - , data content is telegram pointer. Can be 0 if this is really the end, or contains a text describing the errors and warnings.
        DOWNLOAD_FAILED = 5           // fatal error
    }
}
