using System.Reflection;
using Xunit;

namespace ZENSANIA.LeegooBuilder.Tests.DataTransferObjects;

public class EnumNameTests
{
    // A value declared under several names must keep the name declared first (the member's own one):
    // ToString and Enum.GetName give it to whatever stores, compares or parses the name.
    [Fact]
    public void Every_enum_value_reads_as_its_first_declared_name()
    {
        var changed = Directory.GetFiles(AppContext.BaseDirectory, "ZENSANIA.LeegooBuilder.*.dll")
            .Where(file => !file.Contains(".Tests."))
            .SelectMany(file => Assembly.LoadFrom(file).GetTypes().Where(type => type.IsEnum))
            .SelectMany(type => type.GetFields(BindingFlags.Public | BindingFlags.Static)
                .GroupBy(field => Convert.ToInt64(field.GetRawConstantValue()))
                .Where(names => Enum.GetName(type, Enum.ToObject(type, names.Key)) != names.First().Name)
                .Select(names => type.FullName + "." + names.First().Name));
        Assert.Empty(changed);
    }
}
