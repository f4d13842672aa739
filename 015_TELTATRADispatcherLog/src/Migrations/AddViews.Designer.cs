namespace TELTATRA.Dispatcher.Log.Migrations
{
    using System.CodeDom.Compiler;
    using System.Data.Entity.Migrations;
    using System.Data.Entity.Migrations.Infrastructure;
    using System.Resources;
    
    [GeneratedCode("EntityFramework.Migrations", "6.4.4")]
    public sealed partial class AddViews : IMigrationMetadata
    {
        private readonly ResourceManager Resources = new ResourceManager(typeof(AddViews));
        
        string IMigrationMetadata.Id
        {
            get { return "202305251523335_AddViews"; }
        }
        
        string IMigrationMetadata.Source
        {
            get { return null; }
        }
        
        string IMigrationMetadata.Target
        {
            get { return Resources.GetString("Target"); }
        }
    }
}
