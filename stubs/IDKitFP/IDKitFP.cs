// Stands in for the IDKit fingerprint SDK (namespace IDKitFP), which no registry serves.
// UserController hands it three fingerprint images (Bitmap) and stores the template it extracts
// (IDKitFPTemplate) for FLI terminals. Extracting a template needs the SDK's matcher, so without it
// no template can be made: the constructor throws and the caller's error path runs.
using System;
using System.Drawing;

namespace IDKitFP
{
    public class IDKitTemplate
    {
        public IDKitTemplate(Bitmap[] images)
        {
            throw new NotSupportedException("No fingerprint template extractor (IDKit SDK) is installed on this server.");
        }

        public byte[] IDKitFPTemplate { get; private set; }
    }
}
