/*
 * Holds a dialog's kind, text and callbacks; a null OkPressed or CancelPressed makes DialogView
 * hide that button.
 */
using System;

namespace WebUI
{
    public class DialogModel
    {
        public DialogModelType Type { get; set; } = DialogModelType.INFO;

        public string Title { get; set; }

        public string Description { get; set; }

        public Action OkPressed;

        public Action CancelPressed;

        public Action Closed;

        public DialogModel(DialogModelType type)
            => Type = type;
    }
}
