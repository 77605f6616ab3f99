/*
 * Marker attribute with no data; lacking AttributeUsage, it fits any target.
 */
using System;

namespace CyneRex.Platform.GRPC.Abstracts.Attributes {

  public class APIParameterResolverAttribute : Attribute {
    public APIParameterResolverAttribute() { }
  }

}
