using System;
using System.Linq;
using LorleVel;

namespace MeldaVex.DBLoader
{
    /// <summary>
    /// Creates a data module by name: the IDataModul class of that name, or of "Data" + name (e.g.
    /// "Optionen" gives DataOptionen), from the loaded assemblies. The class is built with the
    /// controller when it takes one, otherwise with no arguments. An unknown name gives null.
    /// </summary>
    public class DataModulProvider : DataModulProviderBase
    {
        public DataModulProvider(DbController controller) : base(controller)
        {
        }

        public override IDataModul CreateDataModul(string moduleName)
        {
            var type = FindType(moduleName) ?? FindType("Data" + moduleName);
            if (type == null)
                return null;
            var withController = type.GetConstructors().FirstOrDefault(c => c.GetParameters().Length == 1 &&
                                                                        c.GetParameters()[0].ParameterType.IsInstanceOfType(Controller));
            if (withController != null)
                return (IDataModul)withController.Invoke(new object[] { Controller });
            return type.GetConstructor(Type.EmptyTypes) != null ? (IDataModul)Activator.CreateInstance(type) : null;
        }

        private static Type FindType(string name)
        {
            return AppDomain.CurrentDomain.GetAssemblies()
                .SelectMany(GetTypes)
                .FirstOrDefault(t => t.Name == name && !t.IsAbstract && typeof(IDataModul).IsAssignableFrom(t));
        }

        private static Type[] GetTypes(System.Reflection.Assembly assembly)
        {
            try
            {
                return assembly.GetTypes();
            }
            catch (System.Reflection.ReflectionTypeLoadException e)
            {
                return e.Types.Where(t => t != null).ToArray();
            }
        }
    }
}
