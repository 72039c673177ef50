namespace NetTopologySuite.IO.Handlers { }
