/*
 * Builds one Autofac container when the class is first used, from each class in this assembly that
 * carries RegisterAttribute; every such class is exposed under the interfaces it implements.
 */
using System;
using System.Reflection;

namespace Autofac
{
    /// <summary>
    /// 标记由容器提供的类，Singleton 为 true 时全局共享一个实例
    /// </summary>
    [AttributeUsage(AttributeTargets.Class)]
    public class RegisterAttribute : Attribute
    {
        public bool Singleton { get; set; }
    }

    public static class DependencyInjection
    {
        public static readonly IContainer Container = Build();

        static IContainer Build()
        {
            var builder = new ContainerBuilder();
            foreach (var type in typeof(DependencyInjection).Assembly.GetTypes())
            {
                var attribute = type.GetCustomAttribute<RegisterAttribute>();
                if (attribute == null) continue;
                // The class is registered only under its interfaces, so it cannot be resolved by
                // its own type, and a marked class with no interfaces offers nothing to resolve.
                var registration = builder.RegisterType(type).AsImplementedInterfaces();
                // Without SingleInstance, Autofac's default applies and each resolution makes a
                // new instance.
                if (attribute.Singleton) registration.SingleInstance();
            }
            return builder.Build();
        }
    }
}
