/*
 * Answers every updater action query with Yes, so each update proceeds unprompted.
 */
using Vector.MCD.ASAP2.Updater.Interface;

namespace Vector.MCD.ASAP2Updater
{
    class UpdaterCallback : IUpdateCallback
    {
        public UpdateActionAnswer CanPerformAction(UpdateActionType actionType, string message)
        {
            return UpdateActionAnswer.Yes;
        }
    }
}
