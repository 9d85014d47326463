/*
 * An ITarget held as a string: Range reads and writes Text, and an assigned object becomes its
 * ToString value.
 */
using System;

namespace ZENSANIA.LeegooBuilder.Common.CommonTypes.Documents
{
  public class InMemoryTarget : ITarget
  {
    public string Text { get; set; }

    public object Range
    {
      get => this.Text;
      set => this.Text = value.ToString();
    }

    public InMemoryTarget()
    {
    }

    public InMemoryTarget(string name)
    {
      this.Text = name;
    }
  }
}
