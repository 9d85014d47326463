/*
 * Builds an AutoMapper configuration by finding every Profile type in this assembly through
 * reflection and adding an instance of each, so a new profile class takes effect without being
 * registered by hand.
 */
namespace ZENSANIA.LeegooBuilder.Server.BusinessLayer.Automapper
{
    using System;
    using System.Linq;
    using System.Reflection;

    using AutoMapper;

    public static class MappingConfiguration
    {
        public static void Initialize()
        {
            _ = new MapperConfiguration(configuration =>
                                  {
                                      Assembly currentAssembly = typeof(MappingConfiguration).Assembly;

                                      // Activator.CreateInstance(type) uses the public
                                      // parameterless constructor, so every profile type in this
                                      // assembly must have one or the scan throws.
                                      var profiles = currentAssembly
                                          .GetTypes()
                                          .Where(type => typeof(Profile).IsAssignableFrom(type))
                                          .Select(type => Activator.CreateInstance(type) as Profile);

                                      foreach (var profile in profiles)
                                      {
                                          configuration.AddProfile(profile);
                                      }
                                  });
        }
    }
}
