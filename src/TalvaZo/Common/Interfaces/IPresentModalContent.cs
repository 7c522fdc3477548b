/*
 * Shows or clears one modal content object; CanDisplayContent reports whether showing is possible.
 */
namespace TalvaZo.Common.Interfaces
{
    public interface IPresentModalContent
    {
        bool CanDisplayContent { get; }
        void ClearContent();
        void DisplayContent(object modalContent);
    }
}
