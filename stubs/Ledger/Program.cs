// Stand-in for the ledger (blockchain) gateway, which cannot be had here.
// Start: dotnet run --project stubs/Ledger -- --urls http://127.0.0.1:5080 [--Files:Root=/path/to/png/folder]
GALREVAN.Stubs.Ledger.LedgerServer.Create(args).Run();
