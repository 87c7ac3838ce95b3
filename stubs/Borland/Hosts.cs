// Plain stand-ins for hosts of the VCL that are not rebuilt here: form streaming (TFiler, TReader,
// TWriter), actions (TBasicAction), the IDE designer (IDesignerNotify) and the designer's site
// (TComponentSite). They let the component code that names them compile and run; they do nothing.
using System.ComponentModel;

namespace Borland.Vcl
{
    public class TFiler { }

    public class TReader : TFiler { }

    public class TWriter : TFiler { }

    public class TBasicAction : Component { }

    public interface IDesignerNotify { }

    public class TComponentSite { }
}
