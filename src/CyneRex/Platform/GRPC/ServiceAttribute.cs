/*
 * Marker attribute without members, restricted by AttributeUsage to interface declarations.
 */
using System;

namespace CyneRex.Platform.GRPC {
  [AttributeUsage(AttributeTargets.Interface)]
  public class ServiceAttribute : Attribute { }
}
