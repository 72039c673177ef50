CREATE TABLE "Config" (
    Name TEXT PRIMARY KEY,
    Value TEXT);

CREATE TABLE "JsonObjects" (
    ObjId INTEGER,
    StreamId INTEGER,
    ObjIndex TEXT,
    VertexPositions TEXT,
    VertexNormals TEXT,
    VertexIndex TEXT,
    VertexTextureCoords TEXT,
    VertexColors TEXT);

CREATE TABLE "VertextPositionBlock" (
    Id INTEGER PRIMARY KEY AUTOINCREMENT,
    ValueBlock TEXT,
    StreamId INTEGER);

CREATE TABLE "VertexColorBlock" (
    Id INTEGER PRIMARY KEY AUTOINCREMENT,
    ValueBlock TEXT,
    StreamId INTEGER);

CREATE TABLE "VertexNormalBlock" (
    Id INTEGER PRIMARY KEY AUTOINCREMENT,
    ValueBlock TEXT,
    StreamId INTEGER);

CREATE TABLE "VertexTextureCoordBlock" (
    Id INTEGER PRIMARY KEY AUTOINCREMENT,
    ValueBlock TEXT,
    StreamId INTEGER);

CREATE TABLE "VertexIndexBlock" (
    Id INTEGER PRIMARY KEY AUTOINCREMENT,
    ValueBlock TEXT,
    StreamId INTEGER);

CREATE TABLE "ObjIndexBlock" (
    Id INTEGER PRIMARY KEY AUTOINCREMENT,
    ValueBlock TEXT,
    StreamId INTEGER);

CREATE TABLE "BlockSizes" (
    StreamId INTEGER PRIMARY KEY,
    VertexPositionBlock INTEGER,
    VertexColorBlock INTEGER,
    VertexNormalBlock INTEGER,
    VertexTextureCoordBlock INTEGER,
    VertexIndexBlock INTEGER,
    ObjIndexBlock INTEGER);

CREATE TABLE "Labels" (
    Id INTEGER PRIMARY KEY AUTOINCREMENT,
    StreamId INTEGER,
    LabelBlock TEXT);
