using System;
using System.Collections;
using System.Windows.Forms;


namespace BkgndImage
{
    /// <summary>
    /// A collection of the buttons shown on a form.
    /// </summary>
    public class ButtonArray : System.Collections.CollectionBase
    {
        private readonly Form ContainerControl;
        
        public ButtonArray(Form Cont) => ContainerControl = Cont;

        public void AddButton(ImageButton Botao)
        {
            AddControl(Botao);
        }

        /// <summary>
        /// Adding to both the list and the form keeps them in step, as in WebArray.
        /// </summary>
        protected void AddControl(Control Botao)
        {
            try{
                List.Add(Botao);

                ContainerControl.Controls.Add(Botao);
            }
            catch (Exception) { }
        }

        /// <summary>
        /// Removes from the end; each control is taken off the form before it is disposed.
        /// </summary>
        public void ClearAll()
        {
            while(this.Count!=0)
            {
                Control btn = (Control)List[Count-1];
                ContainerControl.Controls.Remove(btn);
                btn.Dispose();
                List.RemoveAt(Count-1);
            }
        }
    }
}
