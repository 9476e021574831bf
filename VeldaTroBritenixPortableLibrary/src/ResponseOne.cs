/*
 * Pairs a response with a clone taken at construction, so changes can go to the copy while the
 * original stays as it was.
 */
using System.ServiceModel;
using System.Xml.Serialization;

namespace VeldaTro.Britenix.Portable.Library
{
  // For AmendResponseWindow ... remixed
  public class ResponseOne
  {
    public Response ResponseReal { get; set; }
    public Response ResponseClone { get; set; }

    public ResponseOne(Response responseIn)
    {
      this.ResponseReal = responseIn;
      this.ResponseClone = responseIn.Clone();
    }
  }
}
