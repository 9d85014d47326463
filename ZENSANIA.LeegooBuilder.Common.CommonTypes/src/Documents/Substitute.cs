/*
 * Abstract pairing of an Instruction with the ITarget that each derived class supplies.
 */
namespace ZENSANIA.LeegooBuilder.Common.CommonTypes.Documents
{
  public abstract class Substitute
  {
    public abstract ITarget Target { get; }

    public Instruction Instruction { get; set; }
  }
}
