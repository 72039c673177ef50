-- After the member rows are loaded: their keys, and the link of alternative to attribute members
-- (both left out of a metadata template's own key and constraint scripts).
ALTER TABLE "AlternativeMember" DROP CONSTRAINT IF EXISTS fk_alternativemember_attributemember;
ALTER TABLE "AttributeMember" DROP CONSTRAINT IF EXISTS "AttributeMember_pkey";
ALTER TABLE "AlternativeMember" DROP CONSTRAINT IF EXISTS "AlternativeMember_pkey";
ALTER TABLE "AttributeMember" ADD CONSTRAINT "AttributeMember_pkey" PRIMARY KEY ("AttributeMemberId");
ALTER TABLE "AlternativeMember" ADD CONSTRAINT "AlternativeMember_pkey" PRIMARY KEY ("AlternativeMemberId");
ALTER TABLE "AlternativeMember" ADD CONSTRAINT fk_alternativemember_attributemember FOREIGN KEY ("AttributeMemberId") REFERENCES "AttributeMember"("AttributeMemberId");
