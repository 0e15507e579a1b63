using UnityEngine;

namespace Alvotia
{
    public enum DialogResult
    {
        Confirm,
        Cancel,
        Retain,
        Finished
    }

    public delegate void DialogResultMethod(DialogResult result);

    /// <summary>
    /// A dialog that DialogManager can push, show and close (BaseDialog is the implementation).
    /// </summary>
    public interface IDialog
    {
        bool IsMandatory { get; set; }
        string ID { get; set; }
        string LayerID { get; set; }
        GameObject GameObject { get; }

        void Show(DialogResultMethod resultCallback);
        void Hide();
        void Close();
    }
}
