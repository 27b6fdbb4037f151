/*
 * Supplies the contact details the host shows for the plug-in; each override returns a constant
 * string, and nothing holds state or needs a call order. The address string uses a CRLF pair so it
 * shows as two lines.
 */
using System.Windows.Forms;
using RMA.Rhino;

namespace NordaVik
{
  public class NordaVikPlugInAttributes : MRhinoPlugInAttributes
  {
    public override string Address()
    {
      return "100 Example Street Suite 1\r\nSpringfield XX 00000";
    }
    
    public override string Country()
    {
      return "USA";
    }
    
    public override string Email()
    {
      return "help@vendor.example";
    }
    
    public override string Fax()
    {
      return "N/A";
    }
    
    public override string Organization()
    {
      return "PriroTra";
    }
    
    public override string Phone()
    {
      return "555.010.0100";
    }
    
    public override string UpdateURL()
    {
      return "http://www.vendor.example/redirect/?dest=latestversion";
    }
    
    public override string Website()
    {
      return "http://www.vendor.example";
    }
  }
}
