using TSConnect;
using System.Windows.Forms;

namespace NordaVik
{
  public class tsMatchUI : ItsMatchUI
  {
    /// <summary>
    /// Shows the form modelessly and pumps messages until the form sets a result, which a button
    /// sets before closing the form. If the form is hidden or cancelled without one, the method
    /// returns Cancel instead.
    /// </summary>
    public tsMatchUIResult doGUI()
    {
      // show the UI with a callback for updated parameters
      tsMatchForm form = new tsMatchForm(this);
      // Reset before showing so the loop waits for a fresh choice rather than reusing an earlier
      // one.
      form.tsResult = tsMatchUIResult.Nothing;
      form.Show();
      
      // block here while not none (result) or not visible (esc)
      do
      {
        Connect.octopus().PumpMessages();
        if (form.tsResult != tsMatchUIResult.Nothing)
          break;
        if (!form.Visible)
          return tsMatchUIResult.Cancel;
        
        if(form.DialogResult == DialogResult.Cancel)
          return tsMatchUIResult.Cancel;
        
        
      }while(form.tsResult == tsMatchUIResult.Nothing);
      
        return form.tsResult;
    }
    
    /// <summary>
    /// Match parameters. The form reads and writes them through the reference passed to its
    /// constructor.
    /// </summary>
    public int num_refinement_steps {get;set;}
    public bool use_doc_tolerance {get;set;}
    public double refinement_tolerance {get;set;}
    
    public int match_quality {get;set;}
    
    public bool use_arclength {get;set;}
    public bool use_refinement {get;set;}
    public bool use_propagation {get;set;}
    public double width_of_propagation {get;set;}
    public int propagation_fn {get;set;}
    
    public double tangent_scale {get;set;}
    public double curv_param_weight {get;set;}
    
    public int c_available_match_quality {get;set;}
  }
}
