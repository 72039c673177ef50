-- Member rows are keyed by their own ids, numbered by sequences.
CREATE SEQUENCE IF NOT EXISTS attributememberid_seq;
CREATE SEQUENCE IF NOT EXISTS alternativememberid_seq;
ALTER TABLE "AttributeMember" ALTER COLUMN "AttributeMemberId" SET DEFAULT nextval('attributememberid_seq');
ALTER TABLE "AlternativeMember" ALTER COLUMN "AlternativeMemberId" SET DEFAULT nextval('alternativememberid_seq');
