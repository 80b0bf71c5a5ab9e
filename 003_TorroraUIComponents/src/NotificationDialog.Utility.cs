/*
 * Stages in the order StartNextStage runs them; Done closes the dialog.
 */
namespace Torrora.UI.Components
{
    partial class NotificationDialog
    {
        private enum AnimationStage
        {
            FadeIn,
            Display,
            FadeOut,
            Done,
        }
    }
}
