/*
 * Holds a path of mixed values and tests prefix matches by comparing the string form of each
 * element.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;

namespace TorroVel {
  public class ObservablePath {
    public ObservablePath(params object[] paras) {
      Path = paras.ToList();
    }

    public List<object> Path { get; private set; }

    public bool BeginsWith(ObservablePath observablePath) {
      // A prefix longer than this path can never match.
      if (observablePath.Path.Count > this.Path.Count) {
        return false;
      }
      for (int i = 0; i < observablePath.Path.Count; i++) {
        if (!GetStringValue(observablePath.Path[i]).Equals(GetStringValue(this.Path[i]))) {
          return false;
        }
      }
      return true;
    }

    private static string GetStringValue(object o) {

      // The invariant culture keeps numbers independent of locale, so an int 42, a long 42 and the
      // string "42" all compare equal.
      if (o is IConvertible) {
        return ((IConvertible)(o)).ToString(CultureInfo.InvariantCulture);
      }

      return o.ToString();
    }
  }
}
