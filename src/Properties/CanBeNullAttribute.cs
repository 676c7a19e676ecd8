/*
 * Declares a sealed marker attribute with no members, usable on classes, interfaces, methods,
 * properties, fields, events, parameters, delegates and generic parameters.
 */
using System;

namespace DORRENO.CALTANOR.AlroTia.Properties
{
    [AttributeUsage(AttributeTargets.Class | AttributeTargets.Method | AttributeTargets.Property
                  | AttributeTargets.Field | AttributeTargets.Event | AttributeTargets.Interface | AttributeTargets.Parameter
                  | AttributeTargets.Delegate | AttributeTargets.GenericParameter)]
    public sealed class CanBeNullAttribute : Attribute { }
}
