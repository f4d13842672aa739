namespace CertificateHelper.Resources;

// Used to specify the embedded resource when adding context to resx keys
public class HelperStringResourcesWrapper : HelperStringResources { }
