using Xunit;

// Las pruebas cambian el directorio de trabajo y crean formas: se ejecutan una tras otra.
[assembly: CollectionBehavior(DisableTestParallelization = true)]
