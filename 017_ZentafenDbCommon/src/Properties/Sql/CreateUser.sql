-- The account the programs log in with (ZentafenDatabaseUser), with use of the current database.
DO $$
BEGIN
    IF NOT EXISTS (SELECT 1 FROM pg_roles WHERE rolname = 'zentafen') THEN
        CREATE ROLE zentafen LOGIN PASSWORD '<database-password>';
    END IF;
    EXECUTE format('GRANT CONNECT, TEMPORARY ON DATABASE %I TO zentafen', current_database());
END $$;
GRANT USAGE ON SCHEMA public TO zentafen;
GRANT SELECT, INSERT, UPDATE, DELETE ON ALL TABLES IN SCHEMA public TO zentafen;
GRANT USAGE, SELECT, UPDATE ON ALL SEQUENCES IN SCHEMA public TO zentafen;
GRANT EXECUTE ON ALL FUNCTIONS IN SCHEMA public TO zentafen;
