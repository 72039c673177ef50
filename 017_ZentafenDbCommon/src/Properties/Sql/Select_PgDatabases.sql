SELECT db.oid AS db_oid, db.datname, db.datcollate, db.datctype, db.datistemplate,
       ts.oid AS ts_oid, ts.spcname, COALESCE(ts.spclocation, '') AS spclocation
  FROM pg_database db
  JOIN pg_tablespace ts ON ts.oid = db.dattablespace
 WHERE db.datallowconn
