/*
 * Builds a form of a given type through reflection, centres it on screen and shows it modally. The
 * form is returned after the dialog closes, so callers can read its state.
 */
using System;
using System.Windows.Forms;
using System.Drawing.Printing;

namespace Lanvoza.Assistant
{
    public sealed class FormFactory
    {
        private FormFactory() { }

        public static Form ShowDialog(Form owner, Type formType)
        {
            return ShowDialog(owner, formType, null);
        }
        public static Form ShowDialog(Form owner, Type formType, params object[] constructorArgs)
        {
            Form form;
            // A null or empty argument array selects the parameterless constructor.
            if (null == constructorArgs || constructorArgs.Length == 0)
                form = Activator.CreateInstance(formType) as Form;
            else
                form = Activator.CreateInstance(formType, constructorArgs) as Form;
            form.Name = formType.FullName;
            form.StartPosition = FormStartPosition.CenterScreen;
            form.ShowDialog(owner);
            return form;
        }
    }

}
