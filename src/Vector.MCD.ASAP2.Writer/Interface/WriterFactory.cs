/*
 * Creates the internal Writer for a given information handler and hands it back only as IWriter,
 * and ComponentId holds the component's name.
 */
using Vector.MCD.ASAP2.DataModel.Interface;

namespace Vector.MCD.ASAP2.Writer.Interface
{
   public class WriterFactory
   {
      public static IWriter CreateWriter(IInformation informationHandler)
      {
         return new Vector.MCD.ASAP2.Writer.Internal.Writer(informationHandler);
      }

      public static string ComponentId = "ASAP2Writer";
   }
}
