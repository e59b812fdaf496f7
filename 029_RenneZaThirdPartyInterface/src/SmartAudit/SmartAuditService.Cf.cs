/*
 * Tests whether a dynamically typed item has the same item code and medical type code as two
 * stored objects.
 */
using System.Runtime.CompilerServices;

namespace RenneZa.ThirdParty.Interface.SmartAudit {
  public partial class SmartAuditService {
    private sealed partial class cf {
      [MethodImpl(MethodImplOptions.NoInlining)]
      internal bool IsMatchingItem(dynamic item) {
        // Members resolve at runtime, and two null codes compare as equal.
        return string.Equals(item.itemCode, yzCost.itemCode) && string.Equals(item.medicalTypeCode, apy.medicalTypeCode);
      }
    }
  }
}
