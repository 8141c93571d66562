using System;

namespace Eleven.Common.BufferedInterfaces
{
    /// <summary>
    /// A row control of a buffered list: the list hands it new data as it scrolls.
    /// </summary>
    public interface IDataChangeableControl<T>
    {
        EventHandler ControlSelected { get; set; }

        bool Selected { get; set; }

        T GetData();

        void SetData(T data, bool refresh = true);

        int GetCalculatedHeight(bool useRichTextBox = false);
    }
}
