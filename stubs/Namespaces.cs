// Stand-ins for JsonFx.Json and DG.Tweening: src/ only names them in using lines and calls none of
// their members, so an empty namespace each is all they need here.
namespace JsonFx.Json { }

namespace DG.Tweening { }
