/*
 * Exposes identifying strings for a unit, plus yes/no queries on its family and options.
 */
namespace Agilent.Dalvinor.MfgTools.TestRunInterfaces
{
  public interface IDutInfo
  {
    string SerialNumber { get; }
    string ModelNumber { get; }
    string PartNumber { get; }
    string PartNumberVersion { get; }
    bool IsFamilyType(string familyName);
    bool OptionPresent(string option);
  }
}
