/*
 * Keeps a list of ImageWeb views in step with a form's Controls: adding puts a view in both, and
 * removal takes the last one out of both and disposes it. ClearAll empties from the end, then
 * forces a garbage collection; Dispose calls ClearAll.
 */
using System;
using System.Collections;
using System.Windows.Forms;
using OpenNETCF.Windows.Forms;


namespace BkgndImage
{
    /// <summary>
    /// A collection of web view objects shown on a form.
    /// </summary>
    public class WebArray : System.Collections.CollectionBase
    {
        private readonly Form ContainerControl;
        
        public WebArray(Form Cont) => ContainerControl = Cont;
            
        //Destrutor
        ~WebArray()
        {
            
        }

        public void AddWeb(ImageWeb Botao)
        {
            // Any exception is swallowed; List.Add runs first, so a failure in Controls.Add leaves
            // the view in the list only.
            try{
                List.Add(Botao);

                ContainerControl.Controls.Add(Botao);
     
            }
            catch (Exception) { }
        }
 
        public ImageWeb this[int Index]
        {
            get { return (ImageWeb)List[Index]; }
            set { List[Index]=value; }
        }

        /// <summary>
        /// Removes only the newest view; does nothing when the list is empty.
        /// </summary>
        public void RemoveButton()
        {
            if(Count>0)
            {
                ContainerControl.Controls.Remove(this[Count-1]);
                this[Count-1].Dispose();
                List.RemoveAt(Count-1);
            }
        }
        
        public void ClearAll()
        {
            while(this.Count!=0)
            {
                ContainerControl.Controls.Remove(this[Count-1]);
                this[Count-1].Dispose();
                GC.SuppressFinalize(this[Count-1]);
                List.RemoveAt(Count-1);

            }
            List.Clear();
            Clear();
            GC.SuppressFinalize(this);
            GC.Collect();
        }

        public void Dispose()
        {
            ClearAll();
        }

    }
}
