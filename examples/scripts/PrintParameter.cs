using System;
using System.IO;
using System.Threading;
using System.Threading.Tasks;
using TwoWireTools;

// Loads the device database given with -d (a .db, or a .zip of catalogues), prints its first parameter and
// exports the System and DM models (.bin and .json) to the folder PathOutput of TwoWireScripter.config.
#pragma warning disable 414 // Gdc, which TwoWireScripter puts in every script, is not used here
public class Script
{
    //<OptionalCode>

    public Task<bool> Start(CancellationToken token)
    {
        string path = Scripter.options.sDatabasePath;
        SystemMetaModelExt system = new SystemMetaModelExt(Database.GetSystemMetaModelStreams(path));
        DmMetaModelExt dm = new DmMetaModelExt(Database.GetDmMetaModelStreams(path), system);
        if (!system.IsValid || !dm.IsValid)
        {
            return Task.FromResult(false);
        }

        string exportPath = Path.Combine(Scripter.config["PathOutput"], Path.GetFileName(path));
        system.ExportMetaModel(CommonHelper.GetSystemMetaModelProtoFilePaths(exportPath));
        dm.ExportMetaModel(CommonHelper.GetDmMetaModelProtoFilePaths(exportPath));

        foreach (var parameter in dm.ParameterMetaModel.ParametersById.Values)
        {
            LogHelper.log.Info(parameter.ToString());
            return Task.FromResult(true);
        }
        return Task.FromResult(false);
    }
}
